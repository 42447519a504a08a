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
    /// Set the duty cycle
    /// </summary>
    public class CRQiDutyCycle : CAbstractCommand
    {
        /// <summary>
        /// The range 10 to 50 percent is enforced only by the numeric field in the editor; the
        /// setter accepts any value.
        /// </summary>
        private const double MinDutyCycle = 10;
        private const double MaxDutyCycle = 50;
        /// <summary>
        /// Duty cycle in percent; it stays 0 until a value is set, which is below MinDutyCycle.
        /// </summary>
        private double _dutyCycle;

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
        /// Gets and Sets the duty cycle in percent
        /// </summary>
        [XmlElement]
        public double DutyCycle
        {
            get { return _dutyCycle; }
            set
            {
                // An exact double comparison is used, so only a real change refreshes the
                // description.
                if (_dutyCycle != value)
                {
                    _dutyCycle = value;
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
            get { return "Qi".Trim() + " Power Transmitter Emulation:Duty Cycle"; }
        }

        /// <summary>
        /// Gets the in parameter of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Formatted with two decimals in the invariant culture, e.g. 25 gives "25.00" followed
            // by the percent unit.
            get { return _dutyCycle.ToString("N2", CultureInfo.InvariantCulture) + CMeasureUnitValues.Percentage; }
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
        /// Gets all the settings of the CRQiDutyCycle Class. 
        /// <returns>Settings of the CRQiDutyCycle Class</returns>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Two decimals in the field match the factor of 100 used in ExecuteNative, so every
            // step maps to a whole device unit.
            return new List<PropertyField>
                {
                    new DoubleNumericUpDownField("Duty Cycle",
                        "Select the half bridge and set duty cycle (may be modified by regulation)",
                        PropertyHelper<CRQiDutyCycle>.GetProperty(t => t.DutyCycle),
                        FieldType.DoubleNumericUpDown,
                        MinDutyCycle, MaxDutyCycle, 2,
                        this)
                        {
                            Unit = CMeasureUnitValues.Percentage,
                        }

                };
        }

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Duty Cycle"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Select the half bridge and set duty cycle (may be modified by regulation).\nThis command should be called before starting the charging loop.\nChanging the TPT will reset this parameter"; }
        }

        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Initial Parameters", "Duty Cycle" };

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
            CRQiDutyCycle command = new CRQiDutyCycle
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                DutyCycle = _dutyCycle,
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
            // Sent in hundredths of a percent, e.g. 25.5 % becomes 2550. The cast truncates, so a
            // value such as 33.333 becomes 3333.
            device.DutyCycle = (uint)(_dutyCycle * 100);
            // Always selects the half bridge; this follows the field text "Select the half
            // bridge".
            device.FullBridge = false;
        }
    }
}
