using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using LanraRa.ViewModels;

namespace LanraRa.Messages
{
    /// <summary>
    /// The open scripts, for the plug-in's view to show a window for each.
    /// </summary>
    public class CurrentScriptList : GenericMessage<List<ScriptViewModel>>
    {
        public CurrentScriptList(List<ScriptViewModel> content)
            : base(content)
        {
        }
    }
}
