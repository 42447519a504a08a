using System.Globalization;


using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;

using MPSDK;
using MPSDK.Protocol.RQiBaseStation;

namespace LanraRa.ScriptCommand.RQiBaseStation.Dynamic
{
    /// <summary>
    /// Get operating point
    /// </summary>
    /// <CreationDate>2014-06-29</CreationDate>
    public class CRQiOperatingPoint : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Gets the default name
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            // "Qi".Trim() is just "Qi", so the name is "Qi Power Transmitter Emulation:Operating
            // Point".
            get { return "Qi".Trim() + " Power Transmitter Emulation:Operating Point"; }
        }

        /// <summary>
        /// Gets the input parameter
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            // The command takes no input, so no parameter text is shown.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the output parameter
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Indicates whether the specified coupler is suitable for the current command
        /// </summary>
        /// <param name="coupler">Coupler to evaluate</param>
        /// <returns>True if coupler is suitable; otherwise false</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) return false;
            var test = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as IRQiBaseStation;
            return test != null;
        }

        /// <summary>
        /// Gets the tooltip text
        /// </summary>
        public override string ToolTipText
        {
            get { return "Get the operating point"; }
        }

        /// <summary>
        /// Gets the description of this script command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Get the immediate transmitter operating point"; }
        }

        /// <summary>
        /// Gets the arborescence
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CRQiOperatingPoint class
        /// </summary>
        public CRQiOperatingPoint()
        {
        }


        #endregion

        /// <summary>
        /// deferred cloning
        /// </summary>
        /// <returns>Command Clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone copies only the name and the expected return code, because this command
            // holds no other settings.
            var retCmd = new CRQiOperatingPoint(){Name = Name, ExpectedReturnCode = ExpectedReturnCode};
            return retCmd;
        }

        /// <summary>
        /// Implements the command processing
        /// </summary>
        /// <param name="coupler">Coupler that will be used for the command processing</param>
        /// <param name="args">Argument(s) that will be used for the command processing</param>
        /// <param name="parent">Native command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base processing runs before any device access.
            base.ExecuteNative(coupler, args, parent);

            // This assumes the coupler was accepted by Exists. For a coupler without the RQi base
            // station interface, ifc is null.
            var ifc = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQIBASESTATION) as MPSDK.Protocol.RQiBaseStation.IRQiBaseStation;
            byte bridgeType; double inverter, fop, duty, phaseRatio;
            // The out values come back as inverter volts, operating frequency in kHz, duty cycle
            // in percent and phase ratio in degrees, matching the units printed below.
            ifc.GetOperatingPoint(out bridgeType,out inverter,out fop,out duty,out phaseRatio);
			// A bridge type of 0 is reported as half-bridge with its duty cycle. Any other value
			// is reported as full-bridge, where the phase ratio replaces the duty cycle and duty
			// is not printed.
			if(bridgeType == 0)
            {
                Result.AppendLine("Operating point (half-bridge):");
                // InvariantCulture keeps a dot as decimal separator whatever the station locale,
                // e.g. 12.5 prints "12.5V", not "12,5V".
                Result.AppendLine("\tinverter " + inverter.ToString(CultureInfo.InvariantCulture) + "V");
                Result.AppendLine("\tfop " + fop.ToString(CultureInfo.InvariantCulture) + "kHz");
                Result.AppendLine("\tduty cycle " + duty.ToString(CultureInfo.InvariantCulture) + "%");
			}
            else
            {
                Result.AppendLine("Operating point (full-bridge):");
                Result.AppendLine("\tinverter " + inverter.ToString(CultureInfo.InvariantCulture) + "V");
                Result.AppendLine("\tfop " + fop.ToString(CultureInfo.InvariantCulture) + "kHz");
                Result.AppendLine("\tphase ratio " + phaseRatio.ToString(CultureInfo.InvariantCulture) + "°");			
            }
        }

        /// <summary>
        /// Command arborescence
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Transmitter Emulation", "Dynamic Parameters", "Operating Point" };
    }
}
