/*
 * Sets the limits an RQi base station applies during the identification and configuration phases.
 * These cover an optional received-power window override, the minimum and maximum accepted
 * versions, the maximum configuration power and class, and the bounds on control hold-off.
 * Version, power and class are edited as hex strings and parsed into bytes, while the window and
 * hold-off values are plain bytes. GetProperties creates the editor fields and keeps four of them,
 * so ForceRpWindow can enable the window fields and each hold-off bound can limit the other's
 * field. ExecuteNative packs the stored bytes into the byte and ushort values of the coupler's
 * RQiBaseStation interface.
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
using LanraRa.Resources.Collections;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    public class QiIdentScenario : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Configuration", "Ident. & Config. Scenario" };

        private bool _forceRpWindow;

        private byte _rpWindowOffset;

        /// <summary>
        /// Defaults to 1, which matches the lower bound of its editor field.
        /// </summary>
        private byte _rpWindowSize = 1;

        /// <summary>
        /// The minor parts default to 0, so the accepted version range starts as 1.0 to 2.0.
        /// </summary>
        private byte _versionMaxMajor = 2, _versionMaxMinor;
        private byte _versionMinMajor = 1, _versionMinMinor;

        /// <summary>
        /// Max power starts at 0x0A and max class at 0, which ExecuteNative packs into 0x000A.
        /// </summary>
        private byte _acceptConfigMaxPower = 0x0a;
        private byte _acceptConfigMaxClass;

        /// <summary>
        /// Hold-off bounds default to 5 and 205 and are shown in milliseconds.
        /// </summary>
        private byte _acceptCtrlHoldOffMax = 205;
        private byte _acceptCtrlHoldOffMin = 5;

        /// <summary>
        /// All four are null until GetProperties runs, and each setter checks its field on its own.
        /// </summary>
        private ByteNumericUpDownField _rpWindowOffsetField;
        private ByteNumericUpDownField _rpWindowSizeField;
        private ByteNumericUpDownField _ctrlHoldoffMinField;
        private ByteNumericUpDownField _ctrlHoldoffMaxField;

        #region Public Properties

        [XmlElement]
        public bool ForceRpWindow
        {
            get { return _forceRpWindow; }
            set
            {
                if (_forceRpWindow != value)
                {
                    _forceRpWindow = value;
                    if (_rpWindowOffsetField != null)
                    {
                        _rpWindowOffsetField.Enable = value;
                    }
                    if (_rpWindowSizeField != null)
                    {
                        _rpWindowSizeField.Enable = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte RpWindowOffset
        {
            get { return _rpWindowOffset; }
            set
            {
                if (_rpWindowOffset != value)
                {
                    _rpWindowOffset = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte RpWindowSize
        {
            get { return _rpWindowSize; }
            set
            {
                if (_rpWindowSize != value)
                {
                    _rpWindowSize = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #region Versions Numbers Properties

        /// <summary>
        /// Each version part is shown as one hex digit. The setter compares against that canonical
        /// form and parses hex text back into the byte.
        /// </summary>
        [XmlElement]
        public string MajorMax
        {
            get { return _versionMaxMajor.ToString("X1", CultureInfo.InvariantCulture); }
            set
            {
                if (_versionMaxMajor.ToString("X1", CultureInfo.InvariantCulture) != value)
                {
                    // A failed parse, such as non-hex text or "100", which overflows a byte,
                    // leaves the part at 0.
                    byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _versionMaxMajor);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string MajorMin
        {
            get { return _versionMinMajor.ToString("X1", CultureInfo.InvariantCulture); }
            set
            {
                if (_versionMinMajor.ToString("X1", CultureInfo.InvariantCulture) != value)
                {
                    byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _versionMinMajor);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string MinorMax
        {
            get { return _versionMaxMinor.ToString("X1", CultureInfo.InvariantCulture); }
            set
            {
                if (_versionMaxMinor.ToString("X1", CultureInfo.InvariantCulture) != value)
                {
                    byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _versionMaxMinor);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string MinorMin
        {
            get { return _versionMinMinor.ToString("X1", CultureInfo.InvariantCulture); }
            set
            {
                if (_versionMinMinor.ToString("X1", CultureInfo.InvariantCulture) != value)
                {
                    byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _versionMinMinor);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region HoldOff

        [XmlElement]
        public byte CtrlHoldOffMax
        {
            get { return _acceptCtrlHoldOffMax; }
            set
            {
                if (_acceptCtrlHoldOffMax != value)
                {
                    _acceptCtrlHoldOffMax = value;
                    // Raising the maximum also raises the upper limit of the minimum's editor, so
                    // the editor cannot cross the two. The stored values themselves are not
                    // compared here.
                    if (_ctrlHoldoffMinField != null)
                    {
                        _ctrlHoldoffMinField.MaxValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public byte CtrlHoldOffMin
        {
            get { return _acceptCtrlHoldOffMin; }
            set
            {
                if (_acceptCtrlHoldOffMin != value)
                {
                    _acceptCtrlHoldOffMin = value;
                    if (_ctrlHoldoffMaxField != null)
                    {
                        // Mirrors the maximum: the minimum becomes the lower limit of the
                        // maximum's editor.
                        _ctrlHoldoffMaxField.MinValue = value;
                    }
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Configuration

        [XmlElement]
        public string MaxClass
        {
            // Class and power use two hex digits, which covers the whole byte range, and their
            // editor width is 2 to match.
            get { return _acceptConfigMaxClass.ToString("X2", CultureInfo.InvariantCulture); }
            set
            {
                if (_acceptConfigMaxClass.ToString("X2", CultureInfo.InvariantCulture) != value)
                {
                    byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _acceptConfigMaxClass);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public string MaxPower
        {
            get { return _acceptConfigMaxPower.ToString("X2", CultureInfo.InvariantCulture); }
            set
            {
                if (_acceptConfigMaxPower.ToString("X2", CultureInfo.InvariantCulture) != value)
                {
                    byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _acceptConfigMaxPower);
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #endregion

        #region IScriptCommand 

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Ident. & Config. Scenario"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Produces a multi-line summary in which the window is shown only when forced.
                // Versions and hold-off are printed in decimal and power and class in hex; the
                // defaults give "Min version: 1.0 - Max version: 2.0", then power 0x0A and class
                // 0x00, then "5 ms ≤ Control Hold Off ≤ 205 ms".
                string result = string.Empty;
                if (_forceRpWindow)
                {
                    result += "Window Offset: " + _rpWindowOffset + " - Size: " + _rpWindowSize + "\n";
                }
                result += "Min version: " + _versionMinMajor + "." + _versionMinMinor + " - ";
                result += "Max version: " + _versionMaxMajor + "." + _versionMaxMinor + "\n";
                result += "Maw Power: 0x" + _acceptConfigMaxPower.ToString("X2") + " - Class: 0x" + _acceptConfigMaxClass.ToString("X2") + "\n";
                result += _acceptCtrlHoldOffMin + " ms ≤ Control Hold Off ≤ " + _acceptCtrlHoldOffMax + " ms";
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
            CheckBoxPropertyField forceRpWindow = new CheckBoxPropertyField( "Override Power Timings", "Override Received Power measurement timings",
                PropertyHelper<QiIdentScenario>.GetProperty<bool>(t => t.ForceRpWindow), this, this);

            // Window size may range from 1 to 0xFF and offset from 0 to 0xFF. Both fields start
            // enabled only when the override is already on.
            _rpWindowSizeField = new ByteNumericUpDownField("Window Size", "Overriden Received Power Window size",
                PropertyHelper<QiIdentScenario>.GetProperty<byte>(t => t.RpWindowSize), FieldType.ByteNumericUpDown, 1, 0xFF, this) { Enable = _forceRpWindow };

            _rpWindowOffsetField = new ByteNumericUpDownField("Window Offset", "Overriden Received Power Window offset",
                PropertyHelper<QiIdentScenario>.GetProperty<byte>(t => t.RpWindowOffset), FieldType.ByteNumericUpDown, 0, 0xFF, this) { Enable = _forceRpWindow };

            // An editor width of 1 keeps each version part to a single hex digit, which
            // ExecuteNative packs into one nibble.
            StringTextBoxPropertyField majorMin = new StringTextBoxPropertyField("Min. Major Version", "Minimum version number (major number) allowed in the Identification Packet", PropertyHelper<QiIdentScenario>.GetProperty<string>(t => t.MajorMin),
                FieldType.HexaStringTextBoxNoEye, 1, 0, this);
            StringTextBoxPropertyField minorMin = new StringTextBoxPropertyField("Min. Minor Version", "Minimum version number (minor number) allowed in the Identification Packet", PropertyHelper<QiIdentScenario>.GetProperty<string>(t => t.MinorMin),
                FieldType.HexaStringTextBoxNoEye, 1, 0, this);
            StringTextBoxPropertyField majorMax = new StringTextBoxPropertyField("Max. Major Version", "Maximum version number (major number) allowed in the Identification Packet", PropertyHelper<QiIdentScenario>.GetProperty<string>(t => t.MajorMax),
                FieldType.HexaStringTextBoxNoEye, 1, 0, this);
            StringTextBoxPropertyField minorMax = new StringTextBoxPropertyField("Max. Minor Version", "Maximum version number (minor number) allowed in the Identification Packet", PropertyHelper<QiIdentScenario>.GetProperty<string>(t => t.MinorMax),
                FieldType.HexaStringTextBoxNoEye, 1, 0, this);
            StringTextBoxPropertyField maxClass = new StringTextBoxPropertyField("Max. Power Class", "Maximum power class allowed in the Configuration packet", PropertyHelper<QiIdentScenario>.GetProperty<string>(t => t.MaxClass),
                FieldType.HexaStringTextBoxNoEye, 2, 0, this);
            StringTextBoxPropertyField maxPower = new StringTextBoxPropertyField("Max. Power", "Maximum power allowed in the Configuration packet", PropertyHelper<QiIdentScenario>.GetProperty<string>(t => t.MaxPower),
                FieldType.HexaStringTextBoxNoEye, 2, 0, this);

            // Each hold-off field's opposite limit starts from the other bound's current value;
            // the defaults give 0..205 for the minimum and 5..255 for the maximum. After that, the
            // setters keep these limits up to date.
            _ctrlHoldoffMinField = new ByteNumericUpDownField("Min. Ctrl HoldOff", "Minimum allowed Control Hold Off time",
                PropertyHelper<QiIdentScenario>.GetProperty<byte>(t => t.CtrlHoldOffMin), FieldType.ByteNumericUpDown, 0, _acceptCtrlHoldOffMax, this) { Unit = CMeasureUnitValues.Millisecond };
            _ctrlHoldoffMaxField = new ByteNumericUpDownField("Max. Ctrl HoldOff", "Maximum allowed Control Hold Off time",
                PropertyHelper<QiIdentScenario>.GetProperty<byte>(t => t.CtrlHoldOffMax), FieldType.ByteNumericUpDown, _acceptCtrlHoldOffMin, 0xFF, this) { Unit = CMeasureUnitValues.Millisecond };

            return new List<PropertyField> {
                forceRpWindow, _rpWindowOffsetField, _rpWindowSizeField,
                majorMin, minorMin, majorMax, minorMax,
                maxClass, maxPower,
                _ctrlHoldoffMinField, _ctrlHoldoffMaxField
            };
        }
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            IRQiBaseStation iRQiBaseStation = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
            return iRQiBaseStation != null;
        }

        public override string ToolTipText
        {
            get { return "Set the Identification and Configuration phases characteristics"; }
        }

        public override string DescriptionText
        {
            get { return "Set the Identification and Configuration phases characteristics.\nThis command should be called before starting the charging loop"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // On the new instance the editor fields are null, so setting ForceRpWindow and the
            // hold-off bounds here does not touch any editor limits. The hex properties are copied
            // through their canonical string forms.
            QiIdentScenario qiScenario = new QiIdentScenario
                {
                    ExpectedReturnCode = ExpectedReturnCode,
                    Name = Name,
                    ForceRpWindow = _forceRpWindow,
                    RpWindowOffset = _rpWindowOffset,
                    RpWindowSize = _rpWindowSize,

                    MajorMax = _versionMaxMajor.ToString("X1", CultureInfo.InvariantCulture),
                    MajorMin = _versionMinMajor.ToString("X1", CultureInfo.InvariantCulture),
                    MinorMax = _versionMaxMinor.ToString("X1", CultureInfo.InvariantCulture),
                    MinorMin = _versionMinMinor.ToString("X1", CultureInfo.InvariantCulture),
                    
                    CtrlHoldOffMax = _acceptCtrlHoldOffMax,
                    CtrlHoldOffMin = _acceptCtrlHoldOffMin,

                    MaxClass = _acceptConfigMaxClass.ToString("X2", CultureInfo.InvariantCulture),
                    MaxPower = _acceptConfigMaxPower.ToString("X2", CultureInfo.InvariantCulture)
                };

            return qiScenario;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The direct cast expects the interface that Exists checks for to be present.
            IRQiBaseStation rp = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);

            // Offset goes in the high byte and size in the low byte, so offset 3 and size 10 give
            // 0x030A. Without the override, 0 is written.
            int windowOffsetAndSize = ((_rpWindowOffset << 8) & 0xFF00) + (_rpWindowSize & 0x00FF);
            rp.ForceReceivedPowerWindow = (ushort)(_forceRpWindow ? windowOffsetAndSize : 0);

            // Major fills the high nibble and minor is added below it, so minimum 1.0 becomes 0x10
            // and maximum 2.0 becomes 0x20.
            int microVersion = ((_versionMinMajor << 4) & 0xF0) + _versionMinMinor;
            rp.MinimumAcceptedVersion = (byte)microVersion;

            microVersion = ((_versionMaxMajor << 4) & 0xF0) + _versionMaxMinor;
            rp.MaximumAcceptedVersion = (byte)microVersion;

            // Hold-off bounds are written as stored, with no check that the minimum does not
            // exceed the maximum.
            rp.MinimumControlHoldOff = _acceptCtrlHoldOffMin;
            rp.MaximumControlHoldOff = _acceptCtrlHoldOffMax;

            // Class goes in the high byte and power in the low byte, so class 0x01 and power 0x0A
            // give 0x010A.
            int configPower = ((_acceptConfigMaxClass << 8) & 0xFF00) + (_acceptConfigMaxPower & 0x00FF);
            rp.MaximumConfigPower = (ushort)configPower;
        }

        #endregion
    }
}
