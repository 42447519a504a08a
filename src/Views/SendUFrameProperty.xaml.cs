using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of an SHDLC unnumbered frame: its type, and the window size and endpoint capabilities of RSET.
    /// </summary>
    public partial class SendUFrameProperty : UserControl
    {
        public SendUFrameProperty()
        {
            InitializeComponent();
        }
    }
}
