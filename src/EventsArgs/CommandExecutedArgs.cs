using System;
using LanraRa.BusinessObjects;

namespace LanraRa.EventsArgs
{

    /// <summary>
    ///   Comand Executed event
    /// </summary>
    public class CommandExecutedArgs : System.EventArgs
    {
        #region Constructors
        #region Other

        /// <summary>
        ///   Instantiation of a new Comand Executed event
        /// </summary>
        public CommandExecutedArgs(CScriptResult scriptResult = null)
        {
            // ScriptResult may be null when a command is reported without a result.
            ScriptResult = scriptResult;
         }
        #endregion
        #endregion

        #region Properties

        public CScriptResult ScriptResult
        {
            get; set;
        }

        #endregion




    }
}
