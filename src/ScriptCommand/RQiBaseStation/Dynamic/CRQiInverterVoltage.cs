/*
 * Sets the inverter input voltage on the power transmitter protocol; the value is edited in volts
 * and sent in millivolts. It defaults to 19 V, and the editor limits it to 5..22 V with three
 * decimals. Exists requires the coupler's PowerTransmitter interface to be an IRQiBaseStation
 * before the command is offered.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using System.Globalization;

namespace LanraRa.ScriptCommand.RQiBaseStation.Dynamic
{
    public class CRQiInverterVoltage : CAbstractCommand, IScriptCommand
    {
        private readonly String[] _arborescence =
        {
            "Qi","Power Transmitter Emulation","Dynamic Parameters", "Inverter Input Voltage"
        };
        /// <summary>
        /// Stored in volts. MinVoltage and MaxVoltage are applied only by the editor field, not by
        /// the InverterVoltage setter.
        /// </summary>
        private Double _inverterVoltage = 19;
        private const Double MinVoltage = 5;
        private const Double MaxVoltage = 22;

        [XmlElement]
        public Double InverterVoltage
        {
            get { return _inverterVoltage; }
            set
            {
                if (_inverterVoltage != value)
                {
                    _inverterVoltage = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:" + "Inverter Input Voltage"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // With the default, the summary reads "19.000" followed by the volt unit.
                return _inverterVoltage.ToString("N3", CultureInfo.InvariantCulture) + Resources.Collections.CMeasureUnitValues.Volt;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Three decimal places in volts correspond to one millivolt, the unit of the value
            // sent in ExecuteNative.
            return new List<PropertyField> 
                       {
                           new DoubleNumericUpDownField("Inverter Input Voltage", "Select the inverter input voltage",
                                                        PropertyHelper<CRQiInverterVoltage>.GetProperty(
                                                            t => t.InverterVoltage), FieldType.DoubleNumericUpDown,
                                                            MinVoltage, MaxVoltage, 3, this){Unit = Resources.Collections.CMeasureUnitValues.Volt}
                       };
        }

        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRQiBaseStation lProtocol = coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter) as IRQiBaseStation;
            return !ReferenceEquals(lProtocol, null);
        }

        public override string ToolTipText
        {
            get { return "Inverter Input Voltage"; }
        }

        public override string DescriptionText
        {
            get { return "Select the inverter input voltage.\n" +
                "Changing the TPT will reset this parameter"; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var lCommand = new CRQiInverterVoltage
                               {
                                   ExpectedReturnCode = this.ExpectedReturnCode,
                                   Name = this.Name,
                                   InverterVoltage = this._inverterVoltage
                               };
            return lCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var lProtocol = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter);
            // Converts volts to millivolts, and the cast truncates the result: 19 V becomes 19000,
            // 5.0004 V becomes 5000, and the 22 V maximum gives 22000, within UInt16's limit of
            // 65535.
            lProtocol.InverterVoltage = (UInt16)(_inverterVoltage * 1000);
        }
    }
}
