using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the plug-in's view to close the script window of this title.
    /// </summary>
    public class CloseScriptWindow : MessageBase
    {
        public string Title { get; set; }
    }
}
