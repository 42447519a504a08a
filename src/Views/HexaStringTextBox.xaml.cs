using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a hex string parameter.
    /// </summary>
    public partial class HexaStringTextBox : UserControl
    {
        public HexaStringTextBox()
        {
            InitializeComponent();
        }
    }
}
