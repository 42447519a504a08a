
/*
 * Binds the generic ISO 14443 data-rate selection to the Type A interface. The two rate settings
 * come from CR14443_SelectDataRate. Exists requires IR14443_TypeA, and ExecuteNative passes both
 * rates' DataRate values to that interface's SelectDataRate. Visible returns false, and
 * CloneWithoutType converts the command back into the generic CR14443_SelectDataRate.
 */
using MPSDK.Protocol;
using MPSDK;

using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.R14443.TypeA.Configure
{

    public class CR14443_A_SelectDataRate : CR14443_SelectDataRate, IScriptCommand
    {

        #region PROPERTIES
        /// <summary>Give the command's type.</summary>
        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType { get { return EScriptCommandType.ScriptContactLessTypeACommand; } }

        /// <summary>Give a command default name which will appear on designer's tree.</summary>
        [XmlIgnore]
        public override string DefaultName { get { return "ISO14443    ".Trim() + " Type A:Select Data Rate"; } }

        /// <summary>Give the command visibility.</summary>
        [XmlIgnore]
        public override bool Visible { get { return false; } }
        #endregion


        #region METHODS
        /// <summary>Check if the command exists for the current hardware context.</summary>
        /// <returns>True if the command exist else False.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            // Null coupler yields false; otherwise the lookup must cast to IR14443_TypeA.
            return (coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA) != null;
        }
        #endregion


        #region HELP
        /// <summary>Give a hierarchical display for the Designer.</summary>
        public override string[] Arborescence { get { return _arborescence; } }
        /// <summary>
        /// Four levels, unlike the three-level request commands. The first keeps its padded spaces,
        /// while DefaultName trims them to "ISO14443 Type A:Select Data Rate".
        /// </summary>
        private readonly string[] _arborescence = new string[] { "ISO14443    ", "Type A", "Configure", "Select Data Rate" };

        #endregion


        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_A_SelectDataRate clone = new CR14443_A_SelectDataRate();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            // Both inherited rate settings are carried over, but Commented is not, unlike in
            // CloneWithoutType.
            clone.PCDToPICCDataRate = this.PCDToPICCDataRate;
            clone.PICCToPCDDataRate = this.PICCToPCDDataRate;
            return clone;
        }

        public override IScriptCommand CloneWithoutType()
        {
            // Produces the generic base command rather than the Type A one, carrying the same
            // rates, Name, ExpectedReturnCode and the Commented flag.
            CR14443_SelectDataRate clone = new CR14443_SelectDataRate();
            clone.Name = this.Name;
            clone.ExpectedReturnCode = this.ExpectedReturnCode;
            clone.PCDToPICCDataRate = this.PCDToPICCDataRate;
            clone.PICCToPCDDataRate = this.PICCToPCDDataRate;
            clone.Commented = this.Commented;

            return clone;
        }

        #region Interfaces.IScriptCommand


        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Assumes Exists was true for this coupler; otherwise the cast yields null and the
            // next call throws.
            IR14443_TypeA nativeInterface = coupler.GetProtocolInterface(EProtocolInterface.ProtocolR14443_TypeA) as IR14443_TypeA;

            // The PCD-to-PICC rate goes first and the PICC-to-PCD rate second; swapping them would
            // set the two directions the wrong way round.
            nativeInterface.SelectDataRate(base.PCDToPICCDataRate.DataRate, base.PICCToPCDDataRate.DataRate);
        }
        #endregion


    }
}
