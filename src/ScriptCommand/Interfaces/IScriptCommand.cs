/*
 * Contract for one script step: names, timeout and expected return code, its path in a tree,
 * comment and breakpoint flags, and command text per language. Change events report edits to
 * user-facing state. The step can check whether it exists on a coupler, regenerate its command
 * text, copy itself and list its editable property fields.
 */
using System;
using System.Collections.Generic;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;

namespace LanraRa.ScriptCommand.Interfaces
{
    public interface IScriptCommand
    {
        string DefaultName { get; }
        string Name { get; set; }
        int Timeout { get; set; }
        int ExpectedReturnCode { get; set; }
        string[] Arborescence { get; }
        bool AddWithoutClose { get; set; }
        string InParameter { get; }
        string OutParameter { get; }
        string ToolTipText { get; }
        int ImageIndex { get; }
        bool EasyMode { get; }
        bool AbstractCustomCommand { get; }
        string DescriptionText { get; }
        bool Commented { get; set; }
        bool Breakpoint { get; set; }

        /// <summary>
        /// Keyed by language, so a command holds at most one text per language.
        /// </summary>
        Dictionary<ELanguage, string> Command { get; }

        bool Visible { get; }
        EScriptCommandType ScriptCommandType { get; }
        bool OpenedFromFile { get; set; }
        event EventHandler UserInterfaceDescriptionChanged;
        event EventHandler CommentedChanged;
        event EventHandler BreakpointChanged;
        event EventHandler TimeoutChanged;
        bool Exists(ICoupler coupler);
        void UpdateCommands();
        void UpdateUserInterfaceDescription();
        /// <summary>
        /// The copy is typed as IScriptCommand, so callers lose the concrete type.
        /// </summary>
        IScriptCommand Copy();
        IEnumerable<PropertyField> GetProperties();
    }
}
