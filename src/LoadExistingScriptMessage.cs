/*
 * Carries a list of script commands with their file name; display starts switched on.
 */
using System.Collections.Generic;
using LanraRa.ScriptCommand.Interfaces;

namespace LanraRa
{
    internal class LoadExistingScriptMessage
    {
        public LoadExistingScriptMessage(List<IScriptCommand> commands, string fileName)
        {
            // The list is stored as given, so later changes to it show through this message.
            Commands = commands;
            FileName = fileName;
            // Defaults to true; only the public setter can turn it off.
            DisplayScript = true;
        }

        public List<IScriptCommand> Commands { get; set; }
        public string FileName { get; set; }
        public bool DisplayScript { get; set; }
    }
}
