using System;

namespace LanraRa.BusinessObjects
{
    public class ExecutorMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Only the constructor assigns this, so the text stays fixed once created; null is stored
        /// unchecked.
        /// </summary>
        public string Message { get; private set; }

        public ExecutorMessageEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
