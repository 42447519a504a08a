/*
 * Sets how long the emulated Qi power receiver waits after entering the Power Transfer Phase
 * before skipping it, as a script command. The single Delay value is edited through one numeric
 * field and shown in InParameter. CloneWithSameArgs copies it, and ExecuteNative passes it to
 * SkipPowerTransfer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Resources.Collections;
namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// Command for skipping Charging process
    /// </summary>
    public class RQiSkipPowerTransfer : CAbstractCommand, IScriptCommand
    {
        private readonly String[] _arborescence = new[] { "Qi", "Power Receiver Emulation", "Initial Configuration", "Skip Power Transfer Phase" };
        /// <summary>
        /// Microseconds. The default of 0 is also the minimum its editor field allows.
        /// </summary>
        private int _delay;

        /// <summary>
        /// Delay to wait after entering Power Transfer Phase
        /// </summary>
        [XmlElement]
        public int Delay
        {
            get { return _delay; }
            set
            {
                // Assigning the current value does not raise the description-changed notification.
                if (_delay != value)
                {
                    _delay = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #region Overrides
        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                return "Qi".Trim() + " Power Receiver Emulation:Skip Power Transfer Phase";
            }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // Example: Delay 2500 shows as "2,500" followed by the microsecond unit text. N0
                // with the invariant culture adds comma group separators and no decimals.
                return _delay.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Microsecond;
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
            // Returns a fresh field on each call and keeps no reference to it, since no other
            // setting depends on Delay.
            return new List<PropertyField>
            {
                new NumericUpDownField("Delay", "Set delay to wait after entering Power Transfer Phase", PropertyHelper<RQiSkipPowerTransfer>.GetProperty(t => t.Delay), FieldType.NumericUpDown, 0, Int32.MaxValue, this) { Unit = CMeasureUnitValues.Microsecond }
            };
        }

        public override Boolean Exists(ICoupler coupler)
        {
            // Returns true only for a non-null coupler whose RQiMobileDevice interface implements
            // IRQiMobileDevice.
            if (coupler != null) {
                var deviceInterface = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
                return deviceInterface != null;
            }
            return false;
        }

        public override String ToolTipText
        {
            get
            {
                return "Power Transfer phase duration";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Power Transfer phase duration.\nThis command should be called before starting the charging loop";
            }
        }

        public override String[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the expected return code, the name and Delay through the property setters.
            var clone = new RQiSkipPowerTransfer
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                Delay = _delay
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var deviceInterface = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            // The first argument is always true; of the arguments, only the delay varies between
            // runs, cast to UInt32 from the non-negative range its field allows.
            deviceInterface.SkipPowerTransfer(true, (UInt32)_delay, 0x0000, 0x00);
        }

        #endregion
    }
}
