using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a whole-number parameter and the unit it is given in.
    /// </summary>
    public partial class LongNumericUpDownUnitProperty : UserControl
    {
        public LongNumericUpDownUnitProperty()
        {
            InitializeComponent();
        }
    }
}
