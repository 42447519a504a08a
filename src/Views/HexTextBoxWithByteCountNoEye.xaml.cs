using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a hex string parameter, with its length in bytes, without the value display.
    /// </summary>
    public partial class HexTextBoxWithByteCountNoEye : UserControl
    {
        public HexTextBoxWithByteCountNoEye()
        {
            InitializeComponent();
        }
    }
}
