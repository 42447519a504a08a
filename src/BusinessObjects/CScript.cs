/*
 * Holds a script's commands in the order they run. The list is only replaced as a whole through
 * SetCommandList, and it starts out empty.
 */
using System.Collections.Generic;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.BusinessObjects
{
    /// <summary>
    /// The ordered commands of a script file.
    /// </summary>
    public class CScript
    {
        #region Fields

        private List<IScriptCommand> _commandList = new List<IScriptCommand>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Hands out the list itself, not a copy, so commands added or removed through it change
        /// the script.
        /// </summary>
        public List<IScriptCommand> CommandList
        {
            get { return _commandList; }
        }

        #endregion Properties

        #region Methods

        public void SetCommandList(List<IScriptCommand> commandList)
        {
            // A null argument becomes an empty list, so CommandList never returns null.
            _commandList = commandList ?? new List<IScriptCommand>();
        }

        #endregion Methods
    }
}
