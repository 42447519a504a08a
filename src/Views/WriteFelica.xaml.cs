using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of a FeliCa write.
    /// </summary>
    public partial class WriteFelica : UserControl
    {
        public WriteFelica()
        {
            InitializeComponent();
        }
    }
}
