/*
 * Holds the negotiation-phase settings for a Qi power receiver emulation as a script command. It
 * exposes them as editable property fields and writes them to the coupler's RQiMobileDevice
 * protocol interface when run. Each property setter stores its value and raises
 * OnUserInterfaceDescriptionChanged only when the value actually changes, which keeps the summary
 * from InParameter in step. GetProperties builds the editor fields and keeps the Count field, so
 * that toggling ForceCount later can enable or disable it. ExecuteNative packs each class and
 * power pair into a 16-bit word and writes these to the device interface, together with the count
 * and the header byte.
 */
using System.Reflection.Emit;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using System;
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
	/// <summary>
	/// The XML-serialized fields reach the hardware only in ExecuteNative, so editing them has no
	/// effect on the device until the command is run.
	/// </summary>
	public class RQiNegoPhase : CAbstractCommand
	{
        #region Private Constants

		#endregion

        #region Public enums

        /// <summary>
        /// The numeric value of each member is the raw byte sent as NegoDesiredRpHeader and printed
        /// in hex by InParameter, so renumbering a member changes what the device receives. The
        /// display names fill the combo box built in GetProperties.
        /// </summary>
        [TypeConverter(typeof(EnumTypeConverter))]
        public enum EQiRpHeader : UInt32
        {
            [EnumDisplayName("8 bits")]
            Packet8Bits = 0x04,
            [EnumDisplayName("16 bits")]
            Packet16Bits = 0x21,
            [EnumDisplayName("24 bits")]
            Packet24Bits = 0x31,
        }

		#endregion

        #region Private Properties

        /// <summary>
        /// Category path returned by Arborescence, from the top-level group down to this command.
        /// </summary>
        private readonly string[] _arborescence = new string[] { "Qi", "Power Receiver Emulation", "Initial Configuration", "Negotiation Phase" };
        /// <summary>
        /// Used in GetProperties to turn each header value into its display name for the combo box
        /// entries.
        /// </summary>
        readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter((typeof(EQiRpHeader)));

        /// <summary>
        /// When false, ExecuteNative sends -1 instead of _count and InParameter leaves out the
        /// count line.
        /// </summary>
        private bool _forceCount;
        private byte _count;
        private byte _powerClass;
        /// <summary>
        /// The defaults of 30 for both power values and 3 for depth fall inside the editor ranges
        /// of 0 to 0x3F and 0 to 0x3.
        /// </summary>
        private byte _maximumPower = 30;
        private byte _guaranteedPowerClass;
        private byte _guaranteedPower = 30;
        private byte _polarity;
        private byte _depth = 0x3;
        private EQiRpHeader _rpHeader = EQiRpHeader.Packet24Bits;

        /// <summary>
        /// Kept from the last GetProperties call so the ForceCount setter can toggle its Enable
        /// flag. It is null until GetProperties has run, which is why the setter checks it.
        /// </summary>
        private ByteNumericUpDownField _countField;
		#endregion
	
		#region Public Properties
        [XmlElement]
        public bool ForceCount
        {
            get { return _forceCount; }
            // Enables or disables the Count editor to match, then refreshes the description;
            // nothing happens when the value is unchanged.
            set
            {
                if (_forceCount != value)
                {
                    _forceCount = value;
                    if (_countField != null)
                    {
                        _countField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The editor limits this to 0..0x80, and ExecuteNative sends it only when ForceCount is
        /// true.
        /// </summary>
        [XmlElement]
        public byte Count
        {
            get { return _count; }
            set
            {
                if (_count != value)
                {
                    _count = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte PowerClass
        {
            get { return _powerClass; }
            set
            {
                if (_powerClass != value)
                {
                    _powerClass = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte MaximumPower
        {
            get { return _maximumPower; }
            set
            {
                if (_maximumPower != value)
                {
                    _maximumPower = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte GuaranteedPowerClass
        {
            get { return _guaranteedPowerClass; }
            set
            {
                if (_guaranteedPowerClass != value)
                {
                    _guaranteedPowerClass = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte GuaranteedPower
        {
            get { return _guaranteedPower; }
            set
            {
                if (_guaranteedPower != value)
                {
                    _guaranteedPower = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte Polarity
        {
            get { return _polarity; }
            set
            {
                if (_polarity != value)
                {
                    _polarity = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte Depth
        {
            get { return _depth; }
            set
            {
                if (_depth != value)
                {
                    _depth = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// ExecuteNative writes this member's byte value to the device; the default is Packet24Bits
        /// (0x31).
        /// </summary>
        [XmlElement]
        public EQiRpHeader ReceivedPowerHeader
        {
            get { return _rpHeader; }
            set
            {
                if (_rpHeader != value)
                {
                    _rpHeader = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi Power Receiver Emulation:Negotiation Phase"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string desc = string.Empty;
                // Packs each pair into one byte for display, with the class in the top two bits
                // and the power in the low six. For example, class 1 with power 30 gives (1 << 6)
                // + 30 = 94, shown as 5E. Within the editor ranges (class up to 3, power up to
                // 0x3F) the sum never exceeds 255; larger values loaded from XML keep only their
                // low eight bits after the cast.
                var guaranteedPower = (byte)((_guaranteedPowerClass << 6) + _guaranteedPower);
                var maxPower = (byte)((byte)(_powerClass << 6) + _maximumPower);
                // Polarity sits at bit 2 above a two-bit depth, so polarity 1 with depth 3 gives
                // (1 << 2) + 3 = 7, shown as 07.
                var polarityDepth = (byte)((byte)(_polarity << 2) + _depth);

                // The count line appears only when the count is forced, so the default summary has
                // two lines.
                if (_forceCount)
                {
                    desc = "Count: " + _count.ToString("X2", CultureInfo.InvariantCulture) + "\n";
                }
                // Every value is printed as two uppercase hex digits using invariant culture. With
                // the defaults this reads Maximum Power 1E, Guaranteed Power 1E, FSK 03 and header
                // 31.
                desc += "Maximum Power: " + maxPower.ToString("X2", CultureInfo.InvariantCulture) + " - Guaranteed Power: " + guaranteedPower.ToString("X2", CultureInfo.InvariantCulture) + "\nFSK: " + polarityDepth.ToString("X2", CultureInfo.InvariantCulture) + " - Received Power Header: " + ((byte)_rpHeader).ToString("X2", CultureInfo.InvariantCulture);

                return desc;
            }
        }
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }
	    #endregion

		#region Constructors

        #endregion

        #region Private Methods

        #endregion

		#region Public Methods

        /// <summary>
        /// Builds a fresh set of editor fields on each call, bound through property expressions to
        /// this instance, and returns them in display order. It also replaces _countField, whose
        /// initial Enable state copies ForceCount.
        /// </summary>
        public override IEnumerable<LanraRa.ScriptCommand.PropertyParameters.PropertyField> GetProperties()
        {
            CheckBoxPropertyField forceCount = new CheckBoxPropertyField("Force Count field",
                                         "Force Count field value of the End Negotiation packet",
                                         PropertyHelper<RQiNegoPhase>.GetProperty(t => t.ForceCount),
                                         this, this);

            _countField = new ByteNumericUpDownField("Count",
                "Set Negotiation Packet Count field of the End Negotiation packet",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.Count),
                FieldType.ByteNumericUpDown,
                0, 0x80, this) { Enable = _forceCount };

            ByteNumericUpDownField powerClassField = new ByteNumericUpDownField("Power Class",
                "Set the Power Class to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.PowerClass),
                FieldType.ByteNumericUpDown,
                0, 0x3, this);

            ByteNumericUpDownField maxPowerField = new ByteNumericUpDownField("Maximum Power",
                "Set the Maximum Power to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.MaximumPower),
                FieldType.ByteNumericUpDown,
                0, 0x3F, this);

            ByteNumericUpDownField guarPowerClassField = new ByteNumericUpDownField("Guaranteed Power Class",
                "Set the Guaranteed Power Class to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.GuaranteedPowerClass),
                FieldType.ByteNumericUpDown,
                0, 0x3, this);

            ByteNumericUpDownField guarPowerField = new ByteNumericUpDownField("Guaranteed Power",
                "Set the Guaranteed Power to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.GuaranteedPower),
                FieldType.ByteNumericUpDown,
                0, 0x3F, this);

            ByteNumericUpDownField polarityField = new ByteNumericUpDownField("FSK Polarity",
                "Set FSK Polarity to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.Polarity),
                FieldType.ByteNumericUpDown,
                0, 0x1, this);

            ByteNumericUpDownField depthField = new ByteNumericUpDownField("FSK Depth",
                "Set FSK Depth to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.Depth),
                FieldType.ByteNumericUpDown,
                0, 0x3, this);

            ComboBoxPropertyField rpHeaderField = new ComboBoxPropertyField("Received Power Packet length",
                "Set Received Power Packet type to be negotiated",
                PropertyHelper<RQiNegoPhase>.GetProperty(t => t.ReceivedPowerHeader), this);

            // Header choices are filled only when a plugin coupler is present and exposes the
            // RQiMobileDevice interface. Otherwise the combo box gets an empty dictionary, while
            // its default stays Packet24Bits.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            if (CScriptPlugin.Coupler != null)
            {
                var rqiGenericDriver = CScriptPlugin.Coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQiMobileDevice) as MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice;
                if (rqiGenericDriver != null)
                {
                    foreach (var enumCase in Enum.GetValues(typeof(EQiRpHeader)))
                    {
                        string enumValue = _enumTypeConverter.ConvertToString(enumCase);

                        // Members whose display name converts to null or empty are left out; two
                        // members with the same display name would make Add throw.
                        if (!String.IsNullOrEmpty(enumValue))
                        {
                            dict.Add(enumValue, enumCase);
                        }
                    }
                }
            }

            rpHeaderField.PossibleValues = dict;
            rpHeaderField.DefaultValue = EQiRpHeader.Packet24Bits;

            var list = new List<PropertyField>()
            {
                forceCount,
                _countField,
                powerClassField,
                maxPowerField,
                guarPowerClassField,
                guarPowerField,
                polarityField,
                depthField,
                rpHeaderField
            };

            return list;

        }

        /// <summary>
        /// Check if the command is able to run on the desired device
        /// </summary>
        /// <param name="coupler">Coupler (CPU Board + DTS) on which the command will apply</param>
        /// <returns>False if the command should not run on given board</returns>
        public override bool Exists(ICoupler coupler)
        {
            // A null coupler reports that the command cannot run, and so does one whose protocol
            // interface is missing or is not IRQiMobileDevice.
            if (coupler == null)
                return false;

            var rqiGenericDriver = coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQiMobileDevice) as MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice;

            return rqiGenericDriver != null;
        }


        public override string ToolTipText
        {
            get { return "Set the Negotiation phase parameters"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Negotiation phase parameters.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies go through the public setters, so the new command raises its change event for
            // each value that differs from its defaults. The ForceCount setter on the copy finds
            // no Count field yet and only raises the event.
            var clone = new RQiNegoPhase
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                ForceCount = _forceCount,
                Count = _count,
                PowerClass = _powerClass,
                MaximumPower = _maximumPower,
                GuaranteedPowerClass = _guaranteedPowerClass,
                GuaranteedPower = _guaranteedPower,
                Polarity = _polarity,
                Depth = _depth,
                ReceivedPowerHeader = _rpHeader
            };


            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Unlike InParameter, each pair is packed into 16 bits, with the class in the high
            // byte and the power in the low byte. For example, class 1 with power 30 gives (1 <<
            // 8) + 30 = 286, which is 0x011E.
            var maxPower = (ushort)((_powerClass << 8) + _maximumPower);
            var guaranteedPower = (ushort)((_guaranteedPowerClass << 8) + _guaranteedPower);
            var polarityDepth = (ushort)((_polarity << 8) + _depth);

            // This is a direct cast: an interface of another type throws InvalidCastException, and
            // a missing one leaves ssn null, so the first assignment throws. Exists tests the same
            // condition.
            var ssn = (MPSDK.Protocol.RQiMobileDevice.IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.RQiMobileDevice);

            // When ForceCount is off, -1 is written in place of the stored count, a value the
            // 0..0x80 editor range can never produce.
            if (_forceCount)
            {
                ssn.NegoCountField = _count;
            }
            else
            {
                ssn.NegoCountField = -1;
            }

            ssn.NegoDesiredMaxPower = maxPower;
            ssn.NegoDesiredGuaranteedPower = guaranteedPower;
            ssn.NegoDesiredFsk = polarityDepth;
            // The header is sent as the enum's raw byte value, for example 0x31 for Packet24Bits.
            ssn.NegoDesiredRpHeader = (byte)_rpHeader;
        }

        #endregion

    }
}
