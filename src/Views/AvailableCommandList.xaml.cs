using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// The command palette: the tree of the commands the instrument offers, under a text filter; a
    /// double click or a drag adds a command to the current script.
    /// </summary>
    public partial class AvailableCommandList : UserControl
    {
        public AvailableCommandList()
        {
            InitializeComponent();
        }
    }
}
