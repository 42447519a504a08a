using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of the LLC reset: protocol, SHDLC window size, endpoint capabilities, connection timeout and retries, and the expected sync id and capability.
    /// </summary>
    public partial class LlcResetProperty : UserControl
    {
        public LlcResetProperty()
        {
            InitializeComponent();
        }
    }
}
