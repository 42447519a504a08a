using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Tells the views that a script run started or ended.
    /// </summary>
    public class ExecutionStateMessage : MessageBase
    {
        public bool IsRunning { get; private set; }

        public ExecutionStateMessage(bool isRunning)
        {
            IsRunning = isRunning;
        }
    }
}
