using GalaSoft.MvvmLight.Messaging;

namespace LanraRa.Messages
{
    /// <summary>
    /// Sent by the file controller when it is created: the tags that mark the shmoo axes in a
    /// script.
    /// </summary>
    public class FileControllerMessage : GenericMessage<string>
    {
        public FileControllerMessage(string content)
            : base(content)
        {
        }

        public string ShmooXTag { get; set; }

        public string ShmooYTag { get; set; }
    }
}
