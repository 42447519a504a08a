// Stand-in for the control library's line of a log view (WPFControls.logs.ILogLine).
namespace WPFControls.logs
{
    public interface ILogLine
    {
        /// <summary>
        /// The line's number in the log, from 1.
        /// </summary>
        int LineNumber { get; }

        string Text { get; }
    }
}
