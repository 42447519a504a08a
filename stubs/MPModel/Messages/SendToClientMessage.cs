// Stand-in for the host's message that sends a text to the remote client in server mode
// (MPModel.Messages.SendToClientMessage).
namespace MPModel.Messages
{
    public class SendToClientMessage
    {
        public SendToClientMessage(string content)
        {
            Content = content;
        }

        public string Content { get; private set; }
    }
}
