/*
 * Adapts the inherited FeliCa duty-cycle configure command for the NFC tree by changing its name,
 * parameter summary, help texts and tree path, while the base class holds the two cycle counts and
 * runs the command. The summary reads the inherited FirstPart and SecondPart values, and cloning
 * passes through the copy constructor to the base.
 */
using System;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.R14443.FeliCa.Configure;

using MPSDK;

namespace LanraRa.ScriptCommand.RNFC
{
    public class NfcFDutyCycle : LanraRa.ScriptCommand.R14443.FeliCa.Configure.FeliCaDutyCycle
    {
        private int _firstPart;
        private int _secondPart;

        /// <summary>
        /// Lists the command under NFC, passive initiator at 212/424 kbit/s.
        /// </summary>
        private readonly string[] _arborescence = new[] { "NFC", "Passive Initiator 212/424kbits/s", "NFC-F Duty Cycle" };
        
        public NfcFDutyCycle() { }

        /// <summary>
        /// The body is empty, so copying the cycle counts is left to the base constructor.
        /// </summary>
        public NfcFDutyCycle(NfcFDutyCycle toClone)
            : base(toClone) { }

        /// <summary>
        /// Name of the command
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return SNfc + ":" + "NFC-F Duty Cycle";
            }
        }

        /// <summary>
        /// Built fresh on each read from the inherited counts; with FirstPart 32 and SecondPart 32
        /// it reads "NFC-F duty cyle - First part = 32 cycles - Second part = 32 cycles".
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "NFC-F duty cyle - " +
                    "First part = " + FirstPart + " cycles - " +
                    "Second part = " + SecondPart + " cycles";
            }
        }

        public override String ToolTipText
        {
            get
            {
                return "Changes the duty cycle of the transmitted NFC-F frame.";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Use to change the duty cycle when transmitting NFC-F frame." +
                    " By default, a bit is coded with a modulation set to a logical state" +
                    " during the first part (32/fc at 212 kbits/s or 16/fc at 424 kbits/s) " +
                    " and set to another state set during the second part (32/fc or 16/fc).\r\n" + 
                    "Importante note: The number of carrier cycles for the first part + the number" +
                    " of carrier cycles for the second part must be equal to 64 (for 212 kbits/s)" +
                    " or 32 (for 424 kbits/s).";
            }
        }
		
		public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Generate a clone of the current <see cref="NfcFDutyCycle"/>.
        /// </summary>
        /// <returns>A clone of the current <see cref="NfcFDutyCycle"/>
        ///          instance with same arguement.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Returns a new instance built from this one, so the clone is a separate object from
            // the original.
            NfcFDutyCycle toClone = new NfcFDutyCycle(this);
            return toClone;
        }
    }
}
