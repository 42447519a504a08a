using GalaSoft.MvvmLight.Messaging;
using LanraRa.ViewModels;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the plug-in to save a script to its file, asking for the file name when there is none
    /// or when AskFileName is set.
    /// </summary>
    public class SaveCurrentScriptMessage : NotificationMessage<ScriptViewModel>
    {
        public SaveCurrentScriptMessage(ScriptViewModel content, string notification)
            : base(content, notification)
        {
        }

        public bool AskFileName { get; set; }
    }
}
