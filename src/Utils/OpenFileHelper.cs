/*
 * Shows open and save dialogs for HCP and APDU library files and returns the chosen path, or null
 * when the dialog is cancelled. Each kind starts in the folder remembered for it in
 * CPersistentContext, falls back to the library directory when that folder does not exist, and
 * stores the folder of a chosen existing file for the next call.
 */
using MPModel.Resources;
using Ookii.Dialogs.Wpf;

namespace LanraRa.Utils
{
    internal static class OpenFileHelper
    {
        public static string OpenDialogHcpLibrary()
        {
            var diag = new VistaOpenFileDialog();
            return ShowDialogHcpLibrary(diag, "Open HCP library");
        }

        public static string SaveDialogHcpLibrary()
        {
            var diag = new VistaSaveFileDialog();
            return ShowDialogHcpLibrary(diag, "Save HCP library");
        }

        private static string ShowDialogHcpLibrary(VistaFileDialog dialog, string title)
        {
            string curDir = CPersistentContext.LastHcpLibrary;
            var result = ShowDialogLibrary(dialog, "HCP library file (*.Hcp)|*.Hcp", curDir, title);
            // The folder is remembered only when the chosen file exists, so a new name typed in a
            // save dialog leaves it unchanged.
            if (Alphaleonis.Win32.Filesystem.File.Exists(result))
                CPersistentContext
                    .LastHcpLibrary = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(result);
            return result;
        }

        public static string OpenDialogApduLibrary()
        {
            var diag = new VistaOpenFileDialog();
            return ShowDialogApduLibrary(diag, "Open APDU library");
        }

        public static string SaveDialogApduLibrary()
        {
            var diag = new VistaSaveFileDialog();
            return ShowDialogApduLibrary(diag, "Save APDU library");
        }

        private static string ShowDialogApduLibrary(VistaFileDialog dialog, string title)
        {
            string curDir = CPersistentContext.LastAPDULibrary;
            var result = ShowDialogLibrary(dialog, "APDU library file (*.apdu)|*.apdu", curDir, title);
            if (Alphaleonis.Win32.Filesystem.File.Exists(result))
                CPersistentContext
                    .LastAPDULibrary = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(result);
            return result;
        }

        private static string ShowDialogLibrary(VistaFileDialog dialog, string filter, string initDir, string title)
        {
            // A remembered folder that does not exist is replaced by the library directory.
            if (!Alphaleonis.Win32.Filesystem.Directory.Exists(initDir))
                initDir = CPersistentContext.LibraryDirectory;

            dialog.Title = title;
            dialog.InitialDirectory = initDir;
            dialog.Filter = filter;
            // FileName is preset to the folder as well, and CheckFileExists is off so the save
            // dialog accepts new names.
            dialog.FileName = initDir;
            dialog.CheckFileExists = false;
            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, and both false and null count as cancel.
            if (result == false || result == null)
            {
                return null;
            }

            return dialog.FileName;
        }
    }
}
