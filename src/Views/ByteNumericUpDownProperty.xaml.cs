using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a byte parameter with its unit.
    /// </summary>
    public partial class ByteNumericUpDownProperty : UserControl
    {
        public ByteNumericUpDownProperty()
        {
            InitializeComponent();
        }
    }
}
