using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the plug-in to let the user pick script files and open them.
    /// </summary>
    public class LoadScriptMessage : MessageBase
    {
    }
}
