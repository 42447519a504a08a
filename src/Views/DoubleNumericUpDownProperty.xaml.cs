using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a decimal parameter with its unit.
    /// </summary>
    public partial class DoubleNumericUpDownProperty : UserControl
    {
        public DoubleNumericUpDownProperty()
        {
            InitializeComponent();
        }
    }
}
