using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a frame sent by the instrument acting as target: its length, its bytes and the
    /// CRC buttons.
    /// </summary>
    public partial class SendFrameAsFrameProperty : UserControl
    {
        public SendFrameAsFrameProperty()
        {
            InitializeComponent();
        }
    }
}
