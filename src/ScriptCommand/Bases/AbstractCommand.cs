/*
 * Base for commands that wrap a concrete script command type. Unwrap creates a new TCommand and
 * copies five shared settings into it from this wrapper: name, timeout, expected return code,
 * commented flag and breakpoint. The non-generic interface Unwrap forwards to the generic one, so
 * an override covers both.
 */
using System.Xml.Serialization;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Bases
{
    public abstract class AbstractCommand<TCommand> : CAbstractCommand, IScriptCommandWrapper<TCommand>
        where TCommand : CAbstractCommand, LanraRa.ScriptCommand.Interfaces.IScriptCommand, new()
    {
        #region Public Methods

        public virtual TCommand Unwrap()
        {
            var cmd = new TCommand()
            {
                Name = this.Name,
                Timeout = this.Timeout,
                ExpectedReturnCode = this.ExpectedReturnCode,
                Commented = this.Commented,
                Breakpoint = this.Breakpoint,
            };
            return cmd;
        }

        LanraRa.ScriptCommand.Interfaces.IScriptCommand IScriptCommandWrapper.Unwrap()
        {
            return Unwrap();
        }
        #endregion
    }
}
