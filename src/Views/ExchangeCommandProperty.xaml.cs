using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a frame exchange: the frame sent and its length, the answer expected and its length, the expected status word, and the CRC buttons.
    /// </summary>
    public partial class ExchangeCommandProperty : UserControl
    {
        public ExchangeCommandProperty()
        {
            InitializeComponent();
        }
    }
}
