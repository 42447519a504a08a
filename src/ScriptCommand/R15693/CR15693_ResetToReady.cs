/*
 * Sends an ISO15693 Reset to Ready command with the select, address and option flags held by the
 * AbstractVicinityCommand base, and logs the coupler's response. The command is offered only on
 * contactless couplers that report high-level vicinity command support. Cloning goes through a
 * private copy constructor that copies the flags and the expected VICC error code.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using MPSDK.SmartCard.P14443_3.TypeVicinity;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;

namespace LanraRa.ScriptCommand.R15693
{
    public class CR15693_ResetToReady : AbstractVicinityCommand
    {
        private readonly string[] _arborescence = { "ISO15693", "Procotol", "Reset to Ready" };

        public CR15693_ResetToReady()
        { 
        }

        /// <summary>
        /// Runs the base copy first, then copies the expected VICC error code and the three flags;
        /// a null source leaves the defaults.
        /// </summary>
        private CR15693_ResetToReady(CR15693_ResetToReady toClone)
            : base(toClone)
        {
            if (toClone == null)
                return;

            ExpectedViccErrorCode = toClone.ExpectedViccErrorCode;
            SelectFlag = toClone.SelectFlag;
            AddressFlag = toClone.AddressFlag;
            OptionFlag = toClone.OptionFlag;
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
            get { return "ISO15693" + ":" + "Reset to Ready"; }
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
            // A null or non-contactless coupler fails the as-cast, so Exists returns false without
            // touching the feature set.
            CouplerContactless coupler2 = coupler as CouplerContactless;
            return coupler2 != null && coupler2.ProtocolVicinityFeatureSupported.HighLevelCommands;
        }

        public override string ToolTipText
        {
            get { return "Send a Reset to Ready command"; }
        }

        public override string DescriptionText
        {
            get { return "Send the Reset to Ready command."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }   

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CR15693_ResetToReady(this);
            return clone;
        }


        #endregion

        [XmlIgnore]
        public override string OptionFlagDescription
        {
            // Tells the editor the option flag has no meaning for this command, although Execute
            // still passes its current value to the coupler.
            get { return "Option flag has no meaning"; }
        }

        protected override void Execute(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            

            var iSo15693 = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL15693);

            // The flags are passed in select, address, option order, and the typed response is
            // then turned into result lines by AddResultLines.
            ResetToReadyResponse response = iSo15693.ResetToReady(SelectFlag, AddressFlag, OptionFlag);

            this.AddResultLines(response);
        }

        /// <summary>
        /// Adds no fields beyond what the base class provides.
        /// </summary>
        protected override IEnumerable<PropertyField> GetSpecificProperties()
        {
            var results = new List<PropertyField>();
            return results;
        }
    }
}
