/*
 * Script command that sets how many preamble bits the emulated Qi power receiver uses, stored as a
 * Byte that defaults to 11. The value is edited through one byte field, persisted as an XML
 * element, and shown by InParameter with singular or plural wording. ExecuteNative writes it to
 * the PreambleSize property of the IRQiMobileDevice interface. Its description asks for the
 * command to run before the charging loop is started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class RQiPreambleBits : CAbstractCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Parameters", "Preamble Size" };
        /// <summary>
        /// Default of 11 bits. Being a Byte, the value is limited to 0..255, which matches the
        /// field's range.
        /// </summary>
        private Byte _preambleBits = 11;

        [XmlElement]
        public Byte PreambleBits
        {
            get
            {
                return _preambleBits;
            }
            set
            {
                // Only a different value is stored and raises the description-changed event.
                if (_preambleBits != value)
                {
                    _preambleBits = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi Power Receiver Emulation:Preamble Size"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            // Chooses the wording by count: 0 gives "No Preamble", 1 gives "1 bit", and the
            // default 11 gives "11 bits".
            get
            {
                if (_preambleBits == 0)
                {
                    return "No Preamble";
                }
                if (_preambleBits == 1)
                {
                    return _preambleBits.ToString(CultureInfo.InvariantCulture) + " bit";
                }
                return _preambleBits.ToString(CultureInfo.InvariantCulture) + " bits";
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
            // The field range of 0 to 255 covers every Byte value, so the bound adds no limit
            // beyond what the type already imposes.
            var properties = new List<PropertyField>
            {
                new ByteNumericUpDownField("Preamble Size",
                    "Select the Qi Preamble bits number",
                    PropertyHelper<RQiPreambleBits>.GetProperty(t => t.PreambleBits),
                    FieldType.ByteNumericUpDown,0, 255, this) { Unit = "bits" }
            };
            return properties;
        }

        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        public override String ToolTipText
        {
            get
            {
                return "Select the Preamble size";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Select the Qi Preamble bits number.\nThis command should be called before starting the charging loop";
            }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the bit count through the setter, along with the name and expected return
            // code.
            var clone = new RQiPreambleBits
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                PreambleBits = _preambleBits
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);
            protocol.PreambleSize = _preambleBits;
        }
    }
}
