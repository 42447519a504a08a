using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a hex string parameter, without the value display.
    /// </summary>
    public partial class HexaStringTextBoxNoEye : UserControl
    {
        public HexaStringTextBoxNoEye()
        {
            InitializeComponent();
        }
    }
}
