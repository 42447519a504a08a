/*
 * Script command that also exposes a read-only list of protocol names.
 */
using System.Collections.Generic;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.ScriptCommand.RLlc
{
    public interface IScriptLlcCommand : IScriptCommand
    {
        List<string> ProtocolsList { get; }
    }
}
