/*
 * Holds the field values of a configuration packet as a script command that can be serialized to
 * XML, edited, and applied to a device. Each byte property stores its value and raises
 * OnUserInterfaceDescriptionChanged only when the value changes, while the reserved fields are
 * edited as hex text parsed with TryParse. GetProperties builds editor fields whose ranges match
 * the bit widths that InParameter uses to pack everything into a "51" header and five hex bytes.
 * ExecuteNative packs the same values into four 16-bit words with a different layout and writes
 * them, plus Count, Prop and Neg, to the coupler's RQi mobile-device interface; Exists reports
 * whether that interface is available.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Configuration
{
    /// <summary>
    /// Instances are copied by CloneWithSameArgs, which lists every value field by hand, so a field
    /// added here must be added there as well.
    /// </summary>
    public class RQiConfigPacket : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Arborescence returns this same array instance to every caller; readonly only prevents
        /// the field from being reassigned, and the elements can still be changed.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Qi", "Power Receiver Emulation", "Initial Configuration", "Configuration Packet" };

        /// <summary>
        /// Every backing byte except _reserved0 becomes a bit field in InParameter, with these
        /// widths: Count 3 bits, Neg 1, Reserved1 from bit 4 up to Prop, Reserved2 4, Prop 1,
        /// Polarity 1, Depth 2, Offset 3, Size 5, class 2, MaxPower 6; _reserved0 fills a whole
        /// byte.
        /// </summary>
        private Byte _count;
        /// <summary>
        /// The non-zero defaults (Neg 1, Depth 3, Offset 2, Size 8, MaxPower 10) give a new command
        /// the InParameter text "51 0A 00 00 42 B0", as traced in InParameter.
        /// </summary>
        private Byte _neg = 1;
        private Byte _reserved0;
        private Byte _reserved1;
        private Byte _reserved2;
        private Byte _prop;
        private Byte _polarity;
        private Byte _depth = 3;
        private Byte _offset = 2;
        private Byte _size = 8;
        private Byte _class;
        private Byte _maxPower = 10;

        [XmlElement]
        public Byte Count
        {
            get
            {
                return _count;
            }
            set
            {
                // Assigning the current value raises no OnUserInterfaceDescriptionChanged; every
                // byte property in this class follows the same pattern.
                if (_count != value)
                {
                    _count = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Neg
        {
            get
            {
                return _neg;
            }
            set
            {
                if (_neg != value)
                {
                    _neg = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Exposed as two-digit uppercase hex text so the XML element and the hex text-box editor
        /// both hold strings; InParameter and ExecuteNative read the byte directly.
        /// </summary>
        [XmlElement]
        public String Reserved0
        {
            get
            {
                return _reserved0.ToString("X2", CultureInfo.InvariantCulture);
            }
            set
            {
                // The comparison is made on formatted text, so "0a" against the stored "0A" counts
                // as a change: it parses back to the same byte but still raises the event.
                if (_reserved0.ToString("X2", CultureInfo.InvariantCulture) != value)
                {
                    // When parsing fails, TryParse stores 0. Text such as "ZZ" or "100" therefore
                    // clears the byte. HexNumber accepts leading and trailing whitespace but not a
                    // 0x prefix.
                    Byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _reserved0);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String Reserved1
        {
            get
            {
                // Formatted with "X" rather than "X2", so the value 0 reads back as "0" and the
                // setter compares against that shorter form.
                return _reserved1.ToString("X", CultureInfo.InvariantCulture);
            }
            set
            {
                if (_reserved1.ToString("X", CultureInfo.InvariantCulture) != value)
                {
                    // InParameter shifts this value left by 4, next to Count; ExecuteNative places
                    // it in bits 4 to 7 of config4.
                    Byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _reserved1);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String Reserved2
        {
            get
            {
                return _reserved2.ToString("X", CultureInfo.InvariantCulture);
            }
            set
            {
                if (_reserved2.ToString("X", CultureInfo.InvariantCulture) != value)
                {
                    // Occupies the low four bits in both encodings: byte3 in InParameter and
                    // config4 in ExecuteNative.
                    Byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _reserved2);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Prop
        {
            get
            {
                return _prop;
            }
            set
            {
                if (_prop != value)
                {
                    _prop = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The XML element and the editor use the name PowerClass while the backing field is
        /// _class; InParameter puts it in the top two bits of the first packed byte.
        /// </summary>
        [XmlElement]
        public Byte PowerClass
        {
            get
            {
                return _class;
            }
            set
            {
                if (_class != value)
                {
                    _class = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte MaxPower
        {
            get
            {
                return _maxPower;
            }
            set
            {
                if (_maxPower != value)
                {
                    _maxPower = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Polarity
        {
            get
            {
                return _polarity;
            }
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
        public Byte Depth
        {
            get
            {
                return _depth;
            }
            set
            {
                if (_depth != value)
                {
                    _depth = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                // Trim leaves the literal "Qi" unchanged, so the result is "Qi Power Receiver
                // Emulation:Configuration Packet".
                return "Qi".Trim() + " Power Receiver Emulation:Configuration Packet";
            }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // byte0 holds PowerClass in bits 6-7 and MaxPower in bits 0-5; for example, class
                // 0 with MaxPower 10 gives 0x0A.
                Byte byte0 = (Byte)((_class << 6) + _maxPower);
                // byte1 holds Prop in bit 7, Reserved1 starting at bit 4, and Count in bits 0-2;
                // all zero gives 0x00. The parts are added rather than masked, so they stay
                // separate only while each value stays within the range its editor field allows.
                Byte byte1 = (Byte)((_prop << 7) + (_reserved1 << 4) + _count);
                // byte2 holds Size in bits 3-7 and Offset in bits 0-2; the defaults 8 and 2 give
                // 8*8+2 = 66 = 0x42.
                Byte byte2 = (Byte)((_size << 3) + _offset);
                // byte3 holds Neg in bit 7, Polarity in bit 6, Depth in bits 4-5 and Reserved2 in
                // bits 0-3; the defaults 1, 0, 3, 0 give 128+48 = 176 = 0xB0.
                Byte byte3 = (Byte)((_neg << 7) + (_polarity << 6) + (_depth << 4) + _reserved2);
                // Reserved0 is sent unchanged as the second data byte, between byte0 and byte1;
                // this is why the editor labels the reserved fields B1, B2 and B4, counting data
                // bytes from B0 after the 51 header.
                return "51 "
                           + byte0.ToString("X2", CultureInfo.InvariantCulture) + " "
                           + _reserved0.ToString("X2", CultureInfo.InvariantCulture) + " "
                           + byte1.ToString("X2", CultureInfo.InvariantCulture) + " "
                           + byte2.ToString("X2", CultureInfo.InvariantCulture) + " "
                           + byte3.ToString("X2", CultureInfo.InvariantCulture)
                           ;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                // No output text is defined for this command.
                return String.Empty;
            }
        }

        // -- Methods --------------------------------------------

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Builds new field objects on every call. Each field binds one property through an
            // expression and limits input to the width that property gets in InParameter; for
            // example, 0x07 is the three-bit range of Count.
            var countField = new ByteNumericUpDownField("Count",
                                         "Set Configuration Packet Count field",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Count),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x07,
                                         this);

            var negField = new ByteNumericUpDownField("Neg",
                                         "Set Configuration Packet Neg field",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Neg),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x01,
                                         this);

            // The reserved values are edited through their string properties, so they go through
            // the hex parsing in those setters rather than as plain bytes.
            var reservedField0 = new StringTextBoxPropertyField("Reserved B1",
                                         "Set Configuration Packet Reserved field B1",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Reserved0),
                                         FieldType.HexaStringTextBoxNoEye,
                                         2,
                                         0,
                                         this);

            var reservedField1 = new StringTextBoxPropertyField("Reserved B2",
                                         "Set Configuration Packet Reserved field B2",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Reserved1),
                                         FieldType.HexaStringTextBoxNoEye,
                                         1,
                                         0,
                                         this);

            var reservedField2 = new StringTextBoxPropertyField("Reserved B4",
                                         "Set Configuration Packet Reserved field B4",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Reserved2),
                                         FieldType.HexaStringTextBoxNoEye,
                                         1,
                                         0,
                                         this);

            var propField = new ByteNumericUpDownField("Prop",
                                         "Set Configuration Packet Prop field",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Prop),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x01,
                                         this);

            var powerClassField = new ByteNumericUpDownField("Power Class",
                                         "Set Configuration Packet Power Class",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.PowerClass),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x03,
                                         this);

            var maxPowerField = new ByteNumericUpDownField("Maximum Power",
                                         "Set Configuration Packet MAximum Power Value",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.MaxPower),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x3F,
                                         this);

            var fskPolarityField = new ByteNumericUpDownField("FSK Polarity",
                                         "Set Configuration Packet FSK Polarity",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Polarity),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x01,
                                         this);

            var fskDepthField = new ByteNumericUpDownField("FSK Depth",
                                         "Set Configuration Packet FSK Depth",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Depth),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x03,
                                         this);

            var powerWindowOffsetField = new ByteNumericUpDownField("Window Offset",
                                         "Set Configuration Packet Window Offset",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Offset),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x07,
                                         this);

            var powerWindowSizeField = new ByteNumericUpDownField("Window Size",
                                         "Set Configuration Packet Window Size",
                                         PropertyHelper<RQiConfigPacket>.GetProperty(t => t.Size),
                                         FieldType.ByteNumericUpDown,
                                         0x00,
                                         0x1F,
                                         this);

            // The list order follows the bit layout of InParameter from byte0 to byte3, highest
            // bits first, not the order in which the fields were built.
            return new List<PropertyField>()
                       { 
                         powerClassField,maxPowerField,reservedField0,propField,reservedField1,
                         countField,powerWindowSizeField,powerWindowOffsetField,negField,
                         fskPolarityField,fskDepthField,reservedField2
                       };
        }

        /// <summary>
        /// Returns true only when a coupler is given and its interface lookup yields an
        /// IRQiMobileDevice; ExecuteNative makes the same lookup and casts the result.
        /// </summary>
        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            var rqiInterface =
                    coupler.GetProtocolInterface(EProtocolInterface.InterfaceRQiMobDev) as
                    IRQiMobileDevice;

            return rqiInterface != null;
        }

        public override String ToolTipText
        {
            get
            {
                return "Set the Configuration packet fields";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Set the Configuration packet fields.\nThis command should be called before starting the charging loop";
            }
        }

        public override String[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Copies through the public setters. The reserved bytes round-trip through the same hex
        /// formats their getters use, so they parse back to the original values.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var toReturn = new RQiConfigPacket
                               {
                                   ExpectedReturnCode = ExpectedReturnCode,
                                   Name = Name,
                                   Count = _count,
                                   PowerClass = _class,
                                   MaxPower = _maxPower,
                                   Polarity = _polarity,
                                   Depth = _depth,
                                   Neg = _neg,
                                   Prop = _prop,
                                   Reserved0 = _reserved0.ToString("X2", CultureInfo.InvariantCulture),
                                   Reserved1 = _reserved1.ToString("X", CultureInfo.InvariantCulture),
                                   Reserved2 = _reserved2.ToString("X", CultureInfo.InvariantCulture),
                                   Offset = _offset,
                                   Size = _size
                               };

            return toReturn;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The device takes a different layout from InParameter: each pair is split into the
            // high and low bytes of a 16-bit word. For example, class 0 with MaxPower 10 gives
            // 0x000A.
            var config1 = (UInt16)((_class << 8) + _maxPower);
            // Polarity goes in the high byte and Depth in the low byte; the defaults 0 and 3 give
            // 0x0003. Neg and Prop are written separately below.
            var config2 = (UInt16)((_polarity << 8) + _depth);
            // Offset goes in the high byte here, but in the low bits of byte2 in InParameter; the
            // defaults Offset 2 and Size 8 give 0x0208.
            var config3 = (UInt16)((_offset << 8) + _size);
            // Reserved0 goes in bits 8-15, Reserved1 in bits 4-7 and Reserved2 in bits 0-3; for
            // example, 0xAB, 0x3 and 0x5 give 0xAB35.
            var config4 = (UInt16)((_reserved0 << 8) + (_reserved1 << 4) + _reserved2);

            // Expects a coupler for which Exists returns true.
            var rqiInterface = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.InterfaceRQiMobDev);
            // Each value is a separate property write on the interface; Count, Prop and Neg are
            // passed as raw bytes without packing.
            rqiInterface.ConfigPower = config1;
            rqiInterface.ConfigFsk = config2;
            rqiInterface.ConfigCountField = _count;
            rqiInterface.ConfigReceivedPowerWindow = config3;
            rqiInterface.ConfigReservedField = config4;
            rqiInterface.ConfigPropField = _prop;
            rqiInterface.ConfigNegField = _neg;
        }

        
    }
}
