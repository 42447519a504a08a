/*
 * Messenger payload holding a single Enabling flag, fixed when the message is built.
 */
using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    public class EnableDisableCommandMessage : MessageBase
    {

        public bool Enabling { get; private set; }

        public EnableDisableCommandMessage(bool enabling)
        {
            Enabling = enabling;
        }
    }
}
