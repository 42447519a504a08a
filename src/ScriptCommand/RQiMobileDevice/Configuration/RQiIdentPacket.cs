/*
 * Holds the values of an identification packet as a script command that can be serialized, edited
 * and applied to a device: major and minor version, manufacturer code, a basic identifier kept
 * with bit 31 clear, and an optional 64-bit extended identifier. The hex-text properties parse
 * with TryParse, and each setter raises OnUserInterfaceDescriptionChanged only when its input
 * differs from the current text or value. GetProperties creates the editor fields and keeps the
 * extended-identifier field so the presence flag can enable or disable it later. InParameter
 * renders a "71" line, plus an "81" line when the extended identifier is enabled, and
 * ExecuteNative writes the raw values to the coupler's RQi mobile-device interface.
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
    public class RQiIdentPacket:CAbstractCommand,IScriptCommand
    {
        private readonly string[] _arborescence = new[] {"Qi", "Power Receiver Emulation", "Initial Configuration", "Identification Packet"};
      
        // -- Fields ---------------------------------------------

        private UInt32 _basicDevice = 0x12345678;
        /// <summary>
        /// This flag controls bit 31 of the identifier in InParameter, whether the 81 line is
        /// emitted, the Enable state of the extended editor field, and IdentExtendedField in
        /// ExecuteNative.
        /// </summary>
        private bool _extendedDevicePresence;
        private UInt64 _extendedDevice = 0x123456789ABCDEF1;
        /// <summary>
        /// Null until GetProperties runs; the ExtendedDevicePresence setter updates its Enable
        /// state only once it exists.
        /// </summary>
        private StringTextBoxPropertyField _extendedField;
        private UInt16 _manufacturer = 0x1234;
        private Byte _minor = 0x02;
        private Byte _major = 0x01;
       
        private ByteNumericUpDownField _majorField;
        private ByteNumericUpDownField _minorField;

        // -- Properties -----------------------------------------

        [XmlElement]
        public String BasicDevice
        {
            get
            {
                return _basicDevice.ToString("X8", CultureInfo.InvariantCulture);
            }
            set
            {
                // The comparison happens before masking, so input "80000000" against "00000000"
                // counts as a change: it parses to 0x80000000, masks back to 0, and raises the
                // event although the stored value is unchanged.
                if (_basicDevice.ToString("X8",CultureInfo.InvariantCulture) != value)
                {
                    // Unparsable text, or a value above FFFFFFFF, makes TryParse store 0.
                    UInt32.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _basicDevice);
                    // Input "FFFFFFFF" is stored as 0x7FFFFFFF, so the getter then returns
                    // "7FFFFFFF" rather than the text that was set.
                    _basicDevice = _basicDevice & 0x7FFFFFFF; // hack to warn interface than it is not an extended identification
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool ExtendedDevicePresence
        {
            get
            {
                return _extendedDevicePresence;
            }
            set
            {
                if (_extendedDevicePresence != value)
                {
                    _extendedDevicePresence = value;
                    // Updates the existing editor field directly, so a change to the flag is
                    // reflected without calling GetProperties again.
                    if (_extendedField != null)
                        _extendedField.Enable = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String ExtendedDevice
        {
            get
            {
                return _extendedDevice.ToString("X16",CultureInfo.InvariantCulture);
            }
            set
            {
                if (_extendedDevice.ToString("X16",CultureInfo.InvariantCulture) != value)
                {
                    // When parsing fails, 0 is stored. All 64 bits are kept; unlike BasicDevice,
                    // no mask is applied.
                    UInt64.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _extendedDevice);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String Manufacturer
        {
            get
            {
                return _manufacturer.ToString("X4", CultureInfo.InvariantCulture);
            }
            set
            {
                if (_manufacturer.ToString("X4",CultureInfo.InvariantCulture) != value)
                {
                    // The two-byte code is split into its high byte and then its low byte in
                    // InParameter.
                    UInt16.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _manufacturer);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Major
        {
            get
            {
                return _major;
            }
            set
            {
                if (_major != value)
                {
                    _major = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public Byte Minor
        {
            get
            {
                return _minor;
            }
            set
            {
                if (_minor != value)
                {
                    _minor = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get
            {
                return "Qi".Trim() + " Power Receiver Emulation:Identification Packet";
            }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                // Works on a copy so the stored identifier keeps bit 31 clear and only the
                // formatted packet carries the flag; for example, the default 0x12345678 with the
                // flag on becomes 0x92345678.
                var thisMessageID = _basicDevice;
                if (_extendedDevicePresence)
                    thisMessageID = thisMessageID | 0x80000000;
                // The first line is 71, Major, Minor, Manufacturer high and low, then the
                // identifier most significant byte first; the defaults give "71 01 02 12 34 12 34
                // 56 78". When the flag is on, a newline and "81" follow with the eight
                // extended-identifier bytes, high first, for example "81 12 34 56 78 9A BC DE F1";
                // when it is off, nothing is appended.
                return "71 " + _major.ToString("X2",CultureInfo.InvariantCulture) + " " + _minor.ToString("X2",CultureInfo.InvariantCulture) + " " +
                       (_manufacturer >> 8).ToString("X2",CultureInfo.InvariantCulture) + " " +
                       (_manufacturer & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                       (thisMessageID >> 24).ToString("X2",CultureInfo.InvariantCulture) + " " +
                       ((thisMessageID >> 16) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                       ((thisMessageID >> 8) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                       (thisMessageID & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + // end of first part of the packet
                       (_extendedDevicePresence
                            ? "\n81 " + (_extendedDevice >> 56).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              ((_extendedDevice >> 48) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              ((_extendedDevice >> 40) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              ((_extendedDevice >> 32) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              ((_extendedDevice >> 24) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              ((_extendedDevice >> 16) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              ((_extendedDevice >> 8) & 0xFF).ToString("X2",CultureInfo.InvariantCulture) + " " +
                              (_extendedDevice & 0xFF).ToString("X2",CultureInfo.InvariantCulture)
                            : ""); // end of second part of the packet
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

        // -- Methods --------------------------------------------

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call creates new field objects and replaces _extendedField, _majorField and
            // _minorField, so only the most recently built extended field follows later changes to
            // the presence flag.
            var basicDevice =
                new StringTextBoxPropertyField("Basic Device Identifier",
                                         "Basic Device Identifier to be sent in Identification packet",
                                         PropertyHelper<RQiIdentPacket>.GetProperty(t => t.BasicDevice),
                                         FieldType.HexaStringTextBoxNoEye,
                                         8,
                                         0,
                                         this);

            var extendedDevicePresence =
                new CheckBoxPropertyField("Ext. Device Identifier Presence",
                                          "Enables or disables the transmission of the Extended Identification packet.",
                                          PropertyHelper<RQiIdentPacket>.GetProperty(t => t.ExtendedDevicePresence),
                                          this, this);

            // Enable starts from the current flag, so a command whose flag is off gets a disabled
            // extended-identifier field.
            _extendedField = new StringTextBoxPropertyField("Extended Device Identifier",
                                         "Extended Device Identifier to be sent during Identification phase",
                                         PropertyHelper<RQiIdentPacket>.GetProperty(t => t.ExtendedDevice),
                                         FieldType.HexaStringTextBoxNoEye,
                                         16,
                                         0,
                                         this)
            {
                Enable = _extendedDevicePresence
            };

            var manufacturer =
                 new StringTextBoxPropertyField("Manufacturer",
                                         "Select the Manufacturer Code to be sent in Identification packet",
                                         PropertyHelper<RQiIdentPacket>.GetProperty(t => t.Manufacturer),
                                         FieldType.HexaStringTextBoxNoEye,
                                         4,
                                         0,
                                         this);

  
            // Uses the full byte range, because Major and Minor are sent as whole bytes in both
            // InParameter and ExecuteNative.
            _majorField = new ByteNumericUpDownField("Major Version",
                                               "Major version number to be sent in Identification packet",
                                               PropertyHelper<RQiIdentPacket>.GetProperty(t => t.Major),
                                               FieldType.ByteNumericUpDown,
                                               0x00,
                                               0xFF,
                                               this);

            _minorField = new ByteNumericUpDownField("Minor Version",
                                               "Minor version number to be sent in Identification packet",
                                               PropertyHelper<RQiIdentPacket>.GetProperty(t => t.Minor),
                                               FieldType.ByteNumericUpDown,
                                               0x00,
                                               0xFF,
                                               this);

          
            return new List<PropertyField>()
                       { basicDevice,
                         extendedDevicePresence, _extendedField,
                         manufacturer,
                         _majorField,_minorField 
                       };
        }

        /// <summary>
        /// Returns true only when a coupler is given and its interface lookup yields an
        /// IRQiMobileDevice; ExecuteNative casts the result of the same lookup.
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
                return "Set the Identification packet fields";
            }
        }

        public override String DescriptionText
        {
            get
            {
                return "Set the Identification packet fields.\nThis command should be called before starting the charging loop";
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
            // Copies through the setters. The BasicDevice text already has bit 31 clear, so
            // masking changes nothing. On the new object _extendedField is still null, so
            // ExtendedDevicePresence only sets the flag.
            var toReturn = new RQiIdentPacket
                               {
                                   ExpectedReturnCode = ExpectedReturnCode,
                                   Name = Name,
                                   BasicDevice = _basicDevice.ToString("X8",CultureInfo.InvariantCulture),
                                   ExtendedDevicePresence = _extendedDevicePresence,
                                   ExtendedDevice = _extendedDevice.ToString("X16",CultureInfo.InvariantCulture),
                                   Manufacturer = _manufacturer.ToString("X4",CultureInfo.InvariantCulture),
                                   Minor = _minor,
                                   Major = _major
                               };
            return toReturn;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Expects a coupler for which Exists returns true.
            var rqiInterface = (IRQiMobileDevice)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.InterfaceRQiMobDev);
            // The identifier is written with bit 31 clear; the extended flag is passed separately
            // as IdentExtendedField instead of being set in bit 31 as InParameter does.
            rqiInterface.IdentBasicDevice = _basicDevice;
            rqiInterface.IdentExtendedField = _extendedDevicePresence;
            // IdentExtendedDevice is written only when the flag is on; when it is off, this call
            // does not assign it.
            if (_extendedDevicePresence)
                rqiInterface.IdentExtendedDevice = _extendedDevice;
            rqiInterface.IdentManufacturer = _manufacturer;
            rqiInterface.IdentMinorVersion = _minor;
            // Major is written last, after Minor, reversing the Major-then-Minor order that
            // InParameter uses.
            rqiInterface.IdentMajorVersion = _major;
        }
    }
}
