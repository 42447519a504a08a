// Stand-in for the host's messages that drive its spy, which records the exchanges with the
// instrument (MPModel.Messages.Scope.StartStopSpyMessage and ChangeFilenameSpyMessage).
namespace MPModel.Messages.Scope
{
    public class StartStopSpyMessage
    {
        public StartStopSpyMessage(bool start, bool showInViewer)
        {
            Start = start;
            ShowInViewer = showInViewer;
        }

        public bool Start { get; private set; }

        /// <summary>
        /// Whether the host shows the capture while it is recorded.
        /// </summary>
        public bool ShowInViewer { get; private set; }
    }

    public class ChangeFilenameSpyMessage
    {
        public ChangeFilenameSpyMessage(string path)
        {
            Path = path;
        }

        /// <summary>
        /// The file the capture is written to.
        /// </summary>
        public string Path { get; private set; }
    }
}
