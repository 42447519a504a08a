using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a PPS request: PPS0, the optional PPS1 to PPS3, and the resulting bytes.
    /// </summary>
    public partial class SendPPSProperty : UserControl
    {
        public SendPPSProperty()
        {
            InitializeComponent();
        }
    }
}
