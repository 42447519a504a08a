using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a whole-number parameter with its unit.
    /// </summary>
    public partial class LongNumericUpDownProperty : UserControl
    {
        public LongNumericUpDownProperty()
        {
            InitializeComponent();
        }
    }
}
