using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Drawing that explains the clock stop parameters.
    /// </summary>
    public partial class ClockStopImagePropertyView : UserControl
    {
        public ClockStopImagePropertyView()
        {
            InitializeComponent();
        }
    }
}
