using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a frame exchange: the frame sent with its CRC buttons, and the frame and status word expected.
    /// </summary>
    public partial class ExchangeCommandProperty : UserControl
    {
        public ExchangeCommandProperty()
        {
            InitializeComponent();
        }
    }
}
