using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a parameter held as a set of bits, switched on and off as a whole.
    /// </summary>
    public partial class BitControlView : UserControl
    {
        public BitControlView()
        {
            InitializeComponent();
        }
    }
}
