// Stand-in for the control library's text box with a file dialog (WPFControls.TextBoxWithFileDialog).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace WPFControls
{
    /// <summary>
    /// Text box holding a file path; its command opens an open or save dialog and puts the chosen
    /// path into the text.
    /// </summary>
    public class TextBoxWithFileDialog : TextBox
    {
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register(
            "Filter", typeof(string), typeof(TextBoxWithFileDialog), new PropertyMetadata(null));

        public TextBoxWithFileDialog()
        {
            OpenFileCommand = new FileDialogCommand(this);
        }

        /// <summary>Dialog filter, e.g. "Script|*.lanrara"; none when empty.</summary>
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public bool IsSaveFile { get; set; }

        public ICommand OpenFileCommand { get; private set; }

        private void ShowDialog()
        {
            FileDialog dialog = IsSaveFile ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            dialog.FileName = Text;
            if (!string.IsNullOrEmpty(Filter))
                dialog.Filter = Filter;
            if (dialog.ShowDialog() == true)
                Text = dialog.FileName;
        }

        private class FileDialogCommand : ICommand
        {
            private readonly TextBoxWithFileDialog _owner;

            public FileDialogCommand(TextBoxWithFileDialog owner)
            {
                _owner = owner;
            }

            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _owner.ShowDialog();
            }
        }
    }
}
