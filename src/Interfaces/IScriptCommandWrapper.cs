/*
 * A script command that wraps another one and can hand it back; the generic form narrows the
 * returned type.
 */
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.Interfaces
{
    public interface IScriptCommandWrapper : IScriptCommand
    {
        IScriptCommand Unwrap();
    }

    public interface IScriptCommandWrapper<out TCommand> : IScriptCommandWrapper
        where TCommand : IScriptCommand
    {
        new TCommand Unwrap();
    }
}
