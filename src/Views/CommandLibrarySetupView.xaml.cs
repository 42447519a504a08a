using System.Windows.Controls;

namespace LanraRa.Views
{
    /// <summary>
    /// A library of commands: the library file, the command chosen in it and that command's editor.
    /// </summary>
    public partial class CommandLibrarySetupView : UserControl
    {
        public CommandLibrarySetupView()
        {
            InitializeComponent();
        }
    }
}
