using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of the LLC activation: ACT support, power mode, S2 timeouts, retries and the expected sync id and capability.
    /// </summary>
    public partial class LlcActivateProperty : UserControl
    {
        public LlcActivateProperty()
        {
            InitializeComponent();
        }
    }
}
