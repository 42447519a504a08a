using LanraRa.ScriptCommand.R14443.TypeA;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.ParameterizedScriptCommand.R14443.NFC
{
    /// <summary>
    /// Implements the NFC Tag Type 1 Request
    /// </summary>
    public class CRNFC_T1_Request : CR14443_A_Request, IScriptCommand
    {
        /// <summary>
        /// Request for NFC Tag Type 1; sending is inherited from the Type A Request.
        /// </summary>
        private readonly string[] m_arborescence = new[] { "NFC Tag Type 1", "Request" };

        /// <summary>
        /// Type of command that the script command represents.
        /// </summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeNfcTag1Command; }
        }

        /// <summary>
        /// Default name of a script command.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "NFC Tag Type 1".Trim() + ":Request"; }
        }

        /// <summary>
        /// In parameter for print.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Prints a fixed label in place of the Type A request parameters.
            get
            {
                string res = string.Empty;
                res += "Request Tag Type 1";
                return res;
            }
        }

        /// <summary>
        /// Exists on a coupler.
        /// </summary>
        /// <param name="coupler"></param>
        /// <returns></returns>
        public override bool Exists(ICoupler coupler)
        {
            // Available only on a contactless coupler flagged Tcl2Based; a null coupler yields
            // false.
            var rfid = coupler as CouplerContactless;
            return rfid != null && rfid.Tcl2Based;
        }

        public override string DescriptionText
        {
            get
            {
                return "The NFC Tag Type 1 Request command sent by the lower tester is used to probe the field for NFC tags.";
            }
        }

        /// <summary>
        /// Arborescence of the command in the explorer.
        /// </summary>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Only the name, return code and expected ATQA carry over to the clone.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CRNFC_T1_Request
            {
                Name = Name,
                ExpectedReturnCode = ExpectedReturnCode,
                ExpectedATQA = ExpectedATQA
            };

            return clone;
        }
    }
}
