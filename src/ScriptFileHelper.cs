/*
 * Saves and loads lists of script commands through a CFileController. It can use a given path or
 * prompt with Vista-style file dialogs. Commands that are wrappers are unwrapped by ToSerialize
 * before saving. GetScriptContent renders a script as text by saving it to a temporary file,
 * reading that file back and deleting it. A cancelled dialog or a missing path gives a null name
 * or an empty command sequence instead of an exception.
 */
using System.Collections.Generic;
using System.Linq;
using Alphaleonis.Win32.Filesystem;
using Ookii.Dialogs.Wpf;
using LanraRa.BusinessObjects;
using LanraRa.Controllers;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa {
  public static class ScriptFileHelper
  {
    public static string Save(string filename, IEnumerable<IScriptCommand> commands)
    {
      // A null or empty name writes nothing and returns null.
      if(string.IsNullOrEmpty(filename)) {
        return null;
      }

      var controller = new CFileController(new CScriptModel());
      // Each command is passed through ToSerialize, so wrappers are stored as their inner command.
      controller.SaveScriptFile(commands.Select(ToSerialize), filename);

      return filename;
    }

    public static string GetScriptContent(IEnumerable<IScriptCommand> commands)
    {
      string tempPath = Path.GetTempFileName();

      // The returned name is not checked. The file's existence afterwards decides the result.
      Save(tempPath, commands);

      if (!File.Exists(tempPath))
      {
        return null;
      }

      var result = File.ReadAllText(tempPath);
      
      // The temporary file is removed once its text has been read.
      File.Delete(tempPath);

      return result;
    }

    public static string Save(IEnumerable<IScriptCommand> commands)
    {
      var saveFileDialog = new VistaSaveFileDialog
      {
        InitialDirectory = CPersistentContext.ScriptDirectory,
        FileName = "Script",
        DefaultExt = "lanrara",
        AddExtension = true,
        Filter = "MPM3 script file (*.lanrara)|*.lanrara"
      };
      bool? result = saveFileDialog.ShowDialog();
      // A null result or false means the dialog was closed or cancelled, which returns null.
      if(!result.HasValue || !result.Value) {
        return null;
      }

      return Save(saveFileDialog.FileName, commands);
    }

    public static IEnumerable<IScriptCommand> Load(string filename)
    {
      // A missing or unnamed file gives an empty sequence.
      if(string.IsNullOrEmpty(filename) || !File.Exists(filename)) {
        return Enumerable.Empty<IScriptCommand>();
      }

      var controller = new CFileController(new CScriptModel());
      return controller.LoadScriptFile(filename);
    }

    public static IEnumerable<IScriptCommand> Load(out string filename)
    {
      var dlgOpen = new VistaOpenFileDialog
      {
        CheckFileExists = true,
        Filter = "MPM3 script file (*.lanrara)|*.lanrara"
      };

      bool? result = dlgOpen.ShowDialog();
      if(!result.HasValue || !result.Value) {
        filename = null;
        return Enumerable.Empty<IScriptCommand>();
      }

      filename = dlgOpen.FileName;
      // A null filename here makes the Load call below return an empty sequence.
      if(string.IsNullOrEmpty(filename) || !File.Exists(filename)) {
        filename = null;
      }

      return Load(filename);
    }

    public static IScriptCommand ToSerialize(IScriptCommand scriptCommand)
    {
      var wrapper = scriptCommand as IScriptCommandWrapper;
      if(wrapper != null) {
        // A wrapper is replaced by the command it unwraps to, and any other command is returned as
        // is.
        return wrapper.Unwrap();
      }

      return scriptCommand;
    }
  }
}
