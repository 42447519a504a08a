/*
 * Configures the identification values an RQi base station sends: a 16-bit manufacturer code and a
 * major/minor version pair that is only used when ForceVersion is set. The property setters store
 * the values and raise OnUserInterfaceDescriptionChanged so the editor's description refreshes.
 * GetProperties builds the editor fields and keeps the two version fields, so that toggling
 * ForceVersion later can enable or disable them. InParameter renders the values as a hex byte
 * summary, and ExecuteNative writes them to the coupler's RQiBaseStation interface, which Exists
 * requires.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    public class QiIdentPacket : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Configuration", "Tx Identification Packet" };

        /// <summary>
        /// Kept as a number but exposed and serialized as a four-digit uppercase hex string through
        /// Manufacturer.
        /// </summary>
        private ushort _manufacturer = 0x1234;

        /// <summary>
        /// Defaults give version 1.2, the same pair ExecuteNative writes when ForceVersion is off.
        /// </summary>
        private byte _major = 0x01;
        private byte _minor = 0x02;

        private bool _forceVersion;

        /// <summary>
        /// Null until GetProperties runs, so every use must check for null first.
        /// </summary>
        private ByteNumericUpDownField _majorField;
        private ByteNumericUpDownField _minorField;

        #region Public properties
        
        [XmlElement]
        public string Manufacturer
        {
            get { return _manufacturer.ToString("X4", CultureInfo.InvariantCulture); }
            set
            {
                // The check compares against the canonical "X4" form, so "1234" causes no change,
                // while "abcd" differs from "ABCD" and is parsed again with a notification.
                if (_manufacturer.ToString("X4", CultureInfo.InvariantCulture) != value)
                {
                    // If parsing fails, TryParse sets the field to 0, for example for text that is
                    // not hex or "12345", which is larger than 0xFFFF.
                    ushort.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _manufacturer);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte Major
        {
            get { return _major; }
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
        public byte Minor
        {
            get { return _minor; }
            set
            {
                if (_minor != value)
                {
                    _minor = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public bool ForceVersion
        {
            get { return _forceVersion; }
            set
            {
                if (_forceVersion != value)
                {
                    _forceVersion = value;
                    // The enabled state is only pushed once the fields exist; before that,
                    // GetProperties reads _forceVersion when it creates them.
                    if (_majorField != null && _minorField != null)
                    {
                        _majorField.Enable = value;
                        _minorField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region IScriptCommand Members

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Tx Identification Packet"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds space-separated hex bytes: a leading "30", then a version byte, then the
                // manufacturer code high byte first, with a trailing space; forced 1.2 with 0x1234
                // gives "30 12 12 34 ".
                string result = "30 ";
                if (!_forceVersion)
                {
                    result += "20 ";
                }
                else
                {
                    // Each part is one hex digit because the editor limits both to 0..0x0F, so
                    // major 1 and minor 2 give "12".
                    result += _major.ToString("X1", CultureInfo.InvariantCulture) + _minor.ToString("X1", CultureInfo.InvariantCulture) + " ";
                }

                result += ((_manufacturer >> 8) & 0x00FF).ToString("X2", CultureInfo.InvariantCulture) + " " + (_manufacturer & 0x00FF).ToString("X2", CultureInfo.InvariantCulture) + " ";
                return result;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The width of 4 matches the four hex digits of a ushort and the "X4" format.
            StringTextBoxPropertyField manufacturer = new StringTextBoxPropertyField("Manufacturer", "Select the Manufacturer Code to be sent in Identification packet", PropertyHelper<QiIdentPacket>.GetProperty<string>(t => t.Manufacturer),
                FieldType.HexaStringTextBoxNoEye, 4, 0, this);

            CheckBoxPropertyField forceVersion = new CheckBoxPropertyField("Force version", "Force version number",
                PropertyHelper<QiIdentPacket>.GetProperty<bool>(t => t.ForceVersion), this, this);
            // Both fields start enabled only if ForceVersion is already set.
            _majorField = new ByteNumericUpDownField("Major Version", "Major version number to be sent in Identification packet",
                PropertyHelper<QiIdentPacket>.GetProperty<byte>(t => t.Major), FieldType.ByteNumericUpDown, 0, 0x0F, this) { Enable = _forceVersion };
            _minorField = new ByteNumericUpDownField("Minor Version", "Minor version number to be sent in Identification packet",
                PropertyHelper<QiIdentPacket>.GetProperty<byte>(t => t.Minor), FieldType.ByteNumericUpDown, 0, 0x0F, this) { Enable = _forceVersion };

            return new List<PropertyField> { manufacturer, forceVersion, _majorField, _minorField };
        }
        /// <summary>
        /// The command is offered only when the coupler exposes the RQiBaseStation protocol
        /// interface.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            IRQiBaseStation iRQiBaseStation = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
            return iRQiBaseStation != null;
        }

        public override string ToolTipText
        {
            get { return "Set the Transmitter Identification packet fields"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Transmitter Identification packet fields.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The manufacturer goes through its string setter. ForceVersion has no effect on
            // editor fields here because the new instance has none yet.
            QiIdentPacket packet = new QiIdentPacket
                {
                    ExpectedReturnCode = ExpectedReturnCode,
                    Name = Name,
                    Manufacturer = _manufacturer.ToString("X4", CultureInfo.InvariantCulture),
                    ForceVersion = _forceVersion,
                    Minor = _minor,
                    Major = _major,
                };
            return packet;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The direct cast expects the interface that Exists checks for to be present.
            IRQiBaseStation rp = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);
            rp.IdentManufacturer = _manufacturer;

            if (_forceVersion)
            {
                rp.IdentMinorVersion = _minor;
                rp.IdentMajorVersion = _major;
            }
            else
            {
                // When the version is not forced, 1.2 is written whatever Major and Minor hold, so
                // edited values take effect only with ForceVersion on.
                rp.IdentMinorVersion = 0x02;
                rp.IdentMajorVersion = 0x01;
            }

        }

        #endregion
    }
}
