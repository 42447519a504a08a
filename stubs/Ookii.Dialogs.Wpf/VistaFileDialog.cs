// Stand-in for Ookii's file dialogs (Ookii.Dialogs.Wpf.VistaFileDialog, VistaOpenFileDialog and
// VistaSaveFileDialog): they show WPF's open and save dialogs.
using Microsoft.Win32;

namespace Ookii.Dialogs.Wpf
{
    public abstract class VistaFileDialog
    {
        private readonly FileDialog _dialog;

        protected VistaFileDialog(FileDialog dialog)
        {
            _dialog = dialog;
        }

        public string Title
        {
            get { return _dialog.Title; }
            set { _dialog.Title = value; }
        }

        public string InitialDirectory
        {
            get { return _dialog.InitialDirectory; }
            set { _dialog.InitialDirectory = value; }
        }

        public string Filter
        {
            get { return _dialog.Filter; }
            set { _dialog.Filter = value; }
        }

        public string FileName
        {
            get { return _dialog.FileName; }
            set { _dialog.FileName = value; }
        }

        public bool CheckFileExists
        {
            get { return _dialog.CheckFileExists; }
            set { _dialog.CheckFileExists = value; }
        }

        public string DefaultExt
        {
            get { return _dialog.DefaultExt; }
            set { _dialog.DefaultExt = value; }
        }

        public bool AddExtension
        {
            get { return _dialog.AddExtension; }
            set { _dialog.AddExtension = value; }
        }

        /// <summary>
        /// True when the user chose a file.
        /// </summary>
        public bool? ShowDialog()
        {
            return _dialog.ShowDialog();
        }
    }

    public class VistaOpenFileDialog : VistaFileDialog
    {
        private readonly OpenFileDialog _openDialog;

        public VistaOpenFileDialog()
            : this(new OpenFileDialog())
        {
        }

        private VistaOpenFileDialog(OpenFileDialog dialog)
            : base(dialog)
        {
            _openDialog = dialog;
        }

        public bool Multiselect
        {
            get { return _openDialog.Multiselect; }
            set { _openDialog.Multiselect = value; }
        }

        public string[] FileNames
        {
            get { return _openDialog.FileNames; }
        }
    }

    public class VistaSaveFileDialog : VistaFileDialog
    {
        public VistaSaveFileDialog()
            : base(new SaveFileDialog())
        {
        }
    }
}
