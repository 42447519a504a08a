/*
 * Null-object parent: RegisterMessage discards messages, and RegisterException returns the given
 * result unchanged and ignores the exception.
 */
using System;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa.BusinessObjects
{
    public class NativeCommandParentNull : INativeCommandParent 
    {
        public void RegisterMessage(String msg)
        { }

        public CScriptResult RegisterException(CScriptResult result, Exception ex)
        { return result; }
    }
}
