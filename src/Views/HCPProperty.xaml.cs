using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// Editor of an HCP packet: the whole frame, or its chaining bit, pipe, type, instruction and message.
    /// </summary>
    public partial class HCPProperty : UserControl
    {
        public HCPProperty()
        {
            InitializeComponent();
        }
    }
}
