using System;
using System.Text;
using MPModel.Exceptions;

namespace LanraRa.BusinessObjects
{
    /// <summary>
    /// Text result of one command run, with its failure flags. Each line is prefixed as the log
    /// expects: responses with "&lt;---", decoded details with "   |-&gt;" and errors with "ERR: ".
    /// </summary>
    public class CScriptResult
    {
        #region Fields

        private readonly StringBuilder _result = new StringBuilder();

        #endregion Fields

        #region Constructors

        public CScriptResult()
        {
        }

        public CScriptResult(bool failed, bool criticalFailed)
        {
            Failed = failed;
            CriticalFailed = criticalFailed;
        }

        #endregion Constructors

        #region Properties

        public bool Failed { get; set; }

        /// <summary>
        /// A critical failure stops the script whatever the stop-on-error setting.
        /// </summary>
        public bool CriticalFailed { get; set; }

        /// <summary>
        /// The text of the last error recorded, without its prefix; null when there was none.
        /// </summary>
        public string LastError { get; private set; }

        public bool HasResult
        {
            get { return _result.Length > 0; }
        }

        /// <summary>
        /// Every line added so far, separated by new lines.
        /// </summary>
        public string Result
        {
            get { return _result.ToString().TrimEnd('\r', '\n'); }
        }

        #endregion Properties

        #region Methods

        public void AppendLine(string line)
        {
            _result.AppendLine(CPersistentContext.RESPONSE + line);
        }

        public void AppendLineResDecod(string line)
        {
            _result.AppendLine(CPersistentContext.RESPONSE_DECOD + line);
        }

        public void AppendLineError(string line)
        {
            LastError = line;
            _result.AppendLine(CPersistentContext.ERROR + line);
        }

        /// <summary>
        /// Records the exception as an error line, with its code for instrument errors, and marks
        /// the run as failed.
        /// </summary>
        public void Append(Exception exception)
        {
            Failed = true;
            LastError = exception.Message;
            var line = new StringBuilder(CPersistentContext.ERROR + exception.Message);
            var mpException = exception as CMPException;
            if (mpException != null)
                line.AppendFormat(" {0}{1})", CPersistentContext.ERROR_CODE, mpException.ErrorCode);
            _result.AppendLine(line.ToString());
        }

        #endregion Methods
    }
}
