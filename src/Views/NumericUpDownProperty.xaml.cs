using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a bounded integer parameter: its name, the value and its unit.
    /// </summary>
    public partial class NumericUpDownProperty : UserControl
    {
        public NumericUpDownProperty()
        {
            InitializeComponent();
        }
    }
}
