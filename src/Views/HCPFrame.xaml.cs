using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of an HCP step: the protocol, the packet from the HCP library and the expected-data switch.
    /// </summary>
    public partial class HCPFrame : UserControl
    {
        public HCPFrame()
        {
            InitializeComponent();
        }
    }
}
