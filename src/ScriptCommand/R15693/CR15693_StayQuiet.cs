/*
 * Sends an ISO15693 Stay Quiet command through the coupler's IR15693 interface; the call takes no
 * arguments and returns nothing to log. Because no answer is expected, both constructors hide the
 * expected VICC error code. The command exposes no editable fields and has empty input and output
 * summaries. Availability follows the same contactless high-level command test as the other
 * vicinity commands.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R15693
{
    public class CR15693_StayQuiet : AbstractVicinityCommand
    {
        private readonly string[] _arborescence = { "ISO15693", "Procotol", "Stay Quiet" };

        public CR15693_StayQuiet()
        {
            this.ExpectedViccErrorCodeVisible = false;
        }

        /// <summary>
        /// The base copies shared state; this class has no settings of its own, so it only hides
        /// the error code expectation again.
        /// </summary>
        private CR15693_StayQuiet(CR15693_StayQuiet toClone)
            : base(toClone)
        {
            this.ExpectedViccErrorCodeVisible = false;
        }

        #region ScriptCommand members


        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO15693" + ":" + "Stay Quiet"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "";}
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return ""; }
        }

        /// <summary>
        /// Look if the icstd is presents ?
        /// </summary>
        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // A null or non-contactless coupler fails the as-cast and yields false.
            CouplerContactless coupler2 = coupler as CouplerContactless;
            return coupler2 != null && coupler2.ProtocolVicinityFeatureSupported.HighLevelCommands;
        }

        public override string ToolTipText
        {
            get { return "Send a Stay Quiet command (T5T: SLPV_REQ)"; }
        }

        public override string DescriptionText
        {
            get { return "Send the Stay Quiet command. No answer is expected from the Vicc.\r\nCommand name in NFC Forum Type 5 Tag specification: SLPV_REQ"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }        

        /// <summary>
        /// Returns an empty list, so the editor shows no fields for this command.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var fields = new List<PropertyField>();

            return fields;
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CR15693_StayQuiet(this);
            return clone;
        }

        #endregion

        [XmlIgnore]
        public override string OptionFlagDescription
        {
            get { return ""; }
        }

        protected override void Execute(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            
            // This is a direct cast, so a coupler whose 15693 interface is not IR15693 throws
            // InvalidCastException here.
            var iSo15693 = (IR15693) coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL15693);
            // No response is read, so nothing is added to Result and no reply is checked.
            iSo15693.StayQuiet();
        }

        protected override IEnumerable<PropertyField> GetSpecificProperties()
        {
            return new List<PropertyField>();
        }
    }
}
