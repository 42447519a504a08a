using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the plug-in's view to close the current script's window.
    /// </summary>
    public class CloseCurrentScript : MessageBase
    {
    }
}
