/*
 * Script command that, when executed, writes an integer multiplier and offset to the coupler's
 * IRQiMobileDevice interface as ErrorMulFactor and ErrorOffset. GetProperties exposes both values
 * as numeric fields. They are serialized as XML elements and shown in the script through
 * InParameter, and each setter calls OnUserInterfaceDescriptionChanged when its value changes.
 * Exists makes the command available only when the coupler exposes that interface.
 * CloneWithSameArgs copies the name, expected return code and both values, and the command reports
 * Visible as false.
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

namespace LanraRa.ScriptCommand.RQiMobileDevice.Dynamic
{
    public class RQiCtrlErrorMul : CAbstractCommand, IScriptCommand
    {
        private readonly String[] _arborescence = new string[]
        {
            "Qi", "Power Receiver Emulation", "Dynamic Parameters", "Control Error Correction"
        };
        /// <summary>
        /// Defaults to 1, so a newly created command applies a multiplier of one until it is
        /// edited, while the offset starts at 0.
        /// </summary>
        private int _multiplier = 1;
        private int _offset;

        [XmlElement]
        public int CtrlErrorMul
        {
            get { return _multiplier; }
            set
            {
                // The equality check means that assigning the value already held triggers no
                // change notification.
                if (_multiplier != value)
                {
                    _multiplier = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int CtrlErrorOffset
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

        /// <summary>
        /// Indicates if the command should be shown in the command library
        /// </summary>
        [XmlIgnore]
        public override bool Visible
        {
            get { return false; }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                return "Qi".Trim() + " Power Receiver Emulation:Control Error Correction";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds the script summary with N0 and the invariant culture, so group separators
                // are commas whatever the machine locale: a multiplier of 1500 and an offset of -3
                // give "x1,500 + -3".
                return "x" + _multiplier.ToString("N0", CultureInfo.InvariantCulture) + " + " + _offset.ToString("N0", CultureInfo.InvariantCulture);
            }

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
            // Both fields accept the full int range, so zero and negative multipliers and offsets
            // pass to the device unchanged.
            return new List<PropertyField>
            {
                new NumericUpDownField("Control Error Multiplier", "Select a value which will be multiplied to Control Error Packet value",
                        PropertyHelper<RQiCtrlErrorMul>.GetProperty(t => t.CtrlErrorMul),FieldType.NumericUpDown,int.MinValue,int.MaxValue, this),
                new NumericUpDownField("Control Error Offset", "Select a value which will be added to Control Error Packet value",
                        PropertyHelper<RQiCtrlErrorMul>.GetProperty(t => t.CtrlErrorOffset),FieldType.NumericUpDown,int.MinValue,int.MaxValue, this)
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            // Uses as, so a missing or differently typed interface yields false instead of an
            // exception.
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
                return "Change Control Error Packet value";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Change Control Error Packet value";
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
            // Values go through the property setters; a multiplier of 1 matches the new instance's
            // default and so makes no change call.
            var command = new RQiCtrlErrorMul
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                CtrlErrorMul = _multiplier,
                CtrlErrorOffset = _offset,
            };
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Direct cast: unlike Exists, a coupler without an IRQiMobileDevice interface makes
            // this line throw instead of returning quietly.
            IRQiMobileDevice interf = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            interf.ErrorMulFactor = _multiplier;
            interf.ErrorOffset = _offset;
        }
    }
}
