using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of an APDU: header, data, Lc and Le, and the expected response.
    /// </summary>
    public partial class ApduProperty : UserControl
    {
        public ApduProperty()
        {
            InitializeComponent();
        }
    }
}
