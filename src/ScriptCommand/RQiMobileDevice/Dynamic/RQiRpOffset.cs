/*
 * Script command that, when executed, pushes one integer offset, labelled in milliwatts, to the
 * coupler's IRQiMobileDevice interface as ReceivedPowerOffset. The value is edited through a
 * single numeric field and stored as an XML element. It is echoed in InParameter, and its setter
 * calls OnUserInterfaceDescriptionChanged only on a real change. Exists reports availability by
 * testing for that interface, and CloneWithSameArgs copies the name, expected return code and
 * offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
    public class RQiRpOffset : CAbstractCommand, IScriptCommand
    {
        private readonly String[] _arborescence = new string[]
        {
            "Qi", "Power Receiver Emulation", "Dynamic Parameters", "Received Power Offset"
        };
        /// <summary>
        /// Starts at 0, so an unedited command sends an offset of zero.
        /// </summary>
        private int _offset;

        [XmlElement]
        public int RpOffset
        {
            get { return _offset; }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                return "Qi".Trim() + " Power Receiver Emulation:Received Power Offset";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Formats with N0 and the invariant culture, then appends the milliwatt unit string:
            // an offset of 2500 shows as "2,500" followed by that unit, and negatives get a
            // leading minus.
            get { return _offset.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.MilliWatt; }

        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Defines one field spanning the whole int range, and Unit attaches the same milliwatt
            // label used in InParameter.
            return new List<PropertyField>
            {
                new NumericUpDownField("Received Power Offset", "Select an offset which be applied to the Received Power packets before sending them to the PTX",
                        PropertyHelper<RQiRpOffset>.GetProperty(t => t.RpOffset),FieldType.NumericUpDown,int.MinValue,int.MaxValue, this)
                {
                    Unit = CMeasureUnitValues.MilliWatt
                }
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            // Only the presence and type of the interface matter here; no other state of the
            // coupler is checked.
            IRQiMobileDevice interf = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            if (interf == null)
                return false;
            else
                return true;
        }

        public override string ToolTipText
        {
            get
            {
                return "Received Power offset";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Select an offset which be applied to the Received Power packets before sending them to the PTX";
            }
        }


        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The setter's change path is skipped when the offset is 0, since that matches the new
            // instance's default.
            var command = new RQiRpOffset
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                RpOffset = _offset,
            };
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast, so this relies on the interface that Exists tests for; without it an
            // InvalidCastException is thrown before the offset is written.
            IRQiMobileDevice interf = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            interf.ReceivedPowerOffset = _offset;
        }
    }
}
