using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a hex string parameter, with its length in bytes.
    /// </summary>
    public partial class HexTextBoxWithByteCount : UserControl
    {
        public HexTextBoxWithByteCount()
        {
            InitializeComponent();
        }
    }
}
