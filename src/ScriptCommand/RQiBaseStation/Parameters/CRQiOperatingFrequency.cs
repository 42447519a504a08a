#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

#endregion

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// Set the Qi operating frequency.
    /// </summary>
    public class CRQiOperatingFrequency : CAbstractCommand
    {
        /// <summary>
        /// The range 110 kHz to 205 kHz is enforced only by the numeric field in the editor, not by
        /// the setter.
        /// </summary>
        private const int MinFrequency = 110000;
        private const int MaxFrequency = 205000;
        /// <summary>
        /// The default of 175000 Hz lies inside the allowed range.
        /// </summary>
        private int _operatingFrequency = 175000;

        /// <summary>
        /// true if device interface exists, otherwise false
        /// </summary>
        /// <returns>flag indicating whether object exists or not</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            IRQiBaseStation device = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
            return device != null;
        }

        /// <summary>
        /// Gets and Sets the operating frequency in Hertz
        /// </summary>
        [XmlElement]
        public int OperatingFrequency
        {
            get { return _operatingFrequency; }
            set
            {
                if (_operatingFrequency != value)
                {
                    _operatingFrequency = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets default Name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Operating Frequency"; }
        }

        /// <summary>
        /// Gets the in parameter of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // "N0" adds invariant thousands separators with no decimals, e.g. 175000 is shown as
            // "175,000" followed by the hertz unit.
            get { return _operatingFrequency.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Hertz; }
        }

        /// <summary>
        /// Gets the out-parameter of the command.
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets all the settings of the CRQiOperatingFrequency Class. 
        /// <returns>Settings of the CRQiOperatingFrequency Class</returns>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Whole hertz steps, limited to MinFrequency through MaxFrequency.
            return new List<PropertyField>
                {
                    new NumericUpDownField("Operating Frequency",
                        "Set signal frequency (may be modified by regulation)",
                        PropertyHelper<CRQiOperatingFrequency>.GetProperty(t => t.OperatingFrequency),
                        FieldType.NumericUpDown,
                        MinFrequency, MaxFrequency,
                        this)
                        {
                            Unit = CMeasureUnitValues.Hertz,
                        }
                };
        }

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Operating Frequency"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Set signal frequency (may be modified by regulation).\nThis command should be called before starting the charging loop.\nChanging the TPT will reset this parameter"; }
        }

        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Initial Parameters", "Operating Frequency" };

        /// <summary>
        /// Set the structure in the command tree
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Clone the command with same arguments.
        /// </summary>
        /// <returns>Return a clone of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CRQiOperatingFrequency command = new CRQiOperatingFrequency
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                OperatingFrequency = _operatingFrequency,
            };
            return command;
        }

        /// <summary>
        /// Executes the Native method built into MPGui 
        /// </summary>
        /// <param name="coupler">BencUSB Coupler(device)</param>
        /// <param name="args">ScriptCommandArgs arguments</param>
        /// <param name="parent">Parent command</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Call the base to fill ExecutedCommand property correctly for external commands
            base.ExecuteNative(coupler, args, parent);
            IRQiBaseStation device = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation);
            // Any positive in-range int fits in uint unchanged; a negative value would wrap
            // around.
            device.OperatingFrequency = (uint)_operatingFrequency;
        }
    }
}
