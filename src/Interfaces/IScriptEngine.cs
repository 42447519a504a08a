/*
 * Contract for an engine bound to a coupler that runs commands given as text or as command
 * objects, keeps log lines and a last error, and raises events when its state changes or its log
 * is cleared.
 */
using System;
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.EventsArgs;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;

namespace LanraRa.Interfaces
{
    public interface IScriptEngine : ILogTextChanged
    {
        ICoupler Coupler { get; set; }
        /// <summary>
        /// Being a queue, log lines come out in the order they were added.
        /// </summary>
        Queue<string> LogText { get; }
        string LastError { get; set; }
        EEngineState State { get; set; }
        event EventHandler LogClear;
        event EventHandler<CEngineStateEventArgs> StateChanged;
        CScriptResult ExecuteCommand(string command);
        CScriptResult ExecuteCommand(string command, ScriptCommandArgs args);
        void UpdateLog();
        void UpdateLog(bool updateLog, bool clearLog);
        void ResetEngine();
        CScriptResult ExecuteCommand(IScriptCommand command, ScriptCommandArgs args);
    }
}
