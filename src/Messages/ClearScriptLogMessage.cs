using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Asks the script log panel to clear its lines.
    /// </summary>
    public class ClearScriptLogMessage : MessageBase
    {
    }
}
