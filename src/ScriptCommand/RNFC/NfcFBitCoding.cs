/*
 * Adapts the inherited FeliCa bit-coding configure command for the NFC tree: it keeps the base
 * class's parameters and execution and replaces only the display name, command type, help texts
 * and tree path. Cloning goes through the copy constructor, so the base class carries the settings
 * over.
 */
using System;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.Annotations;

namespace LanraRa.ScriptCommand.RNFC
{
     /// <summary>
     /// Tells code analysis that the class is used even though no code refers to it directly, so it
     /// is not reported as unused.
     /// </summary>
     [UsedImplicitly]
    public class NfcFBitCoding : LanraRa.ScriptCommand.R14443.FeliCa.Configure.FeliCaBitCoding
    {
        /// <summary>
        /// Tree path for the command, from the outer NFC group down to this entry.
        /// </summary>
        private readonly string[] _arborescence = new[] { "NFC", "Passive Initiator 212/424kbits/s", "NFC-F Bit Coding" };

        public NfcFBitCoding() { }

        public NfcFBitCoding(NfcFBitCoding toClone)
            : base(toClone) { }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return SNfc + ":" + "NFC-F Bit Coding";
            }
        }

        /// <summary>
        /// Script command type (in order to distinguish differents type of command in script tag)
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        public override String ToolTipText
        {
            get
            {
                return "Programming the bit coding (reverse or normal) when transmitting NFC-F frame";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Programming the bit coding (reverse or normal) when transmitting NFC-F frame";
            }
        }
		
		public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Generate a clone of the current <see cref="NfcFBitCoding"/>.
        /// </summary>
        /// <returns>A clone of the current <see cref="NfcFBitCoding"/>
        ///          instance with same arguement.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy constructor passes the source straight to the base constructor, which is
            // where the configured values are copied.
            NfcFBitCoding toClone = new NfcFBitCoding(this);
            return toClone;
        }
    }
}
