using GalaSoft.MvvmLight.Messaging;
using LanraRa.ViewModels;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the plug-in's view to show a script in a new window.
    /// </summary>
    public class OpenScriptWindow : GenericMessage<ScriptViewModel>
    {
        public OpenScriptWindow(ScriptViewModel content)
            : base(content)
        {
        }
    }
}
