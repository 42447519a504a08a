using System;
using System.Collections.Generic;
using WPFControls.logs;

namespace LanraRa.Logs
{
    /// <summary>
    /// Cuts the engine's log text into the lines the script log panel shows.
    /// </summary>
    public class ScriptLogManager
    {
        private static readonly string[] LineSeparators = { "\r\n", "\n", "\r" };

        /// <summary>
        /// The lines of a log text, empty lines left out.
        /// </summary>
        public IEnumerable<string> GetLogs(string text)
        {
            return text.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The line as the log view shows it, with its number in the text (from 1).
        /// </summary>
        public ILogLine RetrieveUiObject(string line, int lineNumber)
        {
            return new ScriptLogLine(lineNumber, line);
        }

        private class ScriptLogLine : ILogLine
        {
            public ScriptLogLine(int lineNumber, string text)
            {
                LineNumber = lineNumber;
                Text = text;
            }

            public int LineNumber { get; private set; }

            public string Text { get; private set; }
        }
    }
}
