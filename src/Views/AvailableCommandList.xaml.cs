using System.Windows.Controls;
using System.Windows.Input;
using LanraRa.ViewModels;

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

        private void OnCommandDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var main = DataContext as MainViewModel;
            if (main != null && CommandTree.SelectedItem is AvailableCommandViewModel)
                main.AddCommandToScriptCommand.Execute(CommandTree.SelectedItem);
        }
    }
}
