using GalaSoft.MvvmLight.Messaging;
using LanraRa.ViewModels;

namespace LanraRa.Messages
{
    /// <summary>
    /// Tells the main view model that a script's window was closed.
    /// </summary>
    public class CloseScriptMessage : GenericMessage<ScriptViewModel>
    {
        public CloseScriptMessage(ScriptViewModel content)
            : base(content)
        {
        }
    }
}
