using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.TypeB
{
    /// <summary>
    /// Type B entry for the S(PARAMETERS) command; the empty Arborescence keeps it out of the
    /// command tree.
    /// </summary>
    public class CR14443_B_SParameters : CR14443_SParameters
    {
        public override string[] Arborescence => new string[0];

        [XmlIgnore]
        public override LanraRa.ScriptCommand.Bases.EScriptCommandType ScriptCommandType => LanraRa.ScriptCommand.Bases.EScriptCommandType.ScriptContactLessTypeBCommand;

        [XmlIgnore]
        public override string DefaultName => "ISO14443    ".Trim() + ":S(Parameters)";

        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithSameArgs()
        {
            // The clone is a CR14443_B_SParameters, so copies keep the Type B command
            // type and name.
            var temp = new CR14443_B_SParameters() { Name = Name, HexFrame = HexFrame, Size = Size, OutHexFrame = OutHexFrame, OutSize = OutSize, ExpectedReturnCode = ExpectedReturnCode };
            return temp;
        }

        public override LanraRa.ScriptCommand.Interfaces.IScriptCommand CloneWithoutType()
        {
            // Copies the same arguments as CloneWithSameArgs into the base type, and also the Commented state.
            var temp = new CR14443_SParameters() { Name = Name, HexFrame = HexFrame, Size = Size, OutHexFrame = OutHexFrame, OutSize = OutSize, ExpectedReturnCode = ExpectedReturnCode, Commented = Commented };
            return temp;
        }
    }
}
