/*
 * Defines a script command that chooses which test points are routed to two outputs and sends both
 * choices to the coupler's RQi mobile device protocol. Each output is held as an enum value,
 * serialized as XML and edited through a combo box whose choices are filled by InitializeRange.
 * GetProperties must create both combo box fields before InitializeRange can fill them. Choices
 * are listed only when the plugin's current coupler exposes the protocol. ExecuteNative encodes
 * each selection into a 16-bit value and writes the two values one after the other.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class CRQiTestPoint : CAbstractCommand, IScriptCommand
    {
        #region Private members

        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Parameters", "Test Point" };
        /// <summary>
        /// Both selections hold their enum's default value until they are set or deserialized.
        /// </summary>
        private EQiTestPointsOut1 _tp1;
        private EQiTestPointsOut2 _tp2;
        /// <summary>
        /// The converters supply the display text used both as the combo box keys and in
        /// InParameter.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeTP1Converter = new EnumTypeConverter(typeof(EQiTestPointsOut1));
        private readonly EnumTypeConverter _enumTypeTP2Converter = new EnumTypeConverter(typeof(EQiTestPointsOut2));
        /// <summary>
        /// The combo box fields are kept so InitializeRange can fill their choices. They stay null
        /// until GetProperties runs.
        /// </summary>
        private ComboBoxPropertyField _tp1Property;
        private ComboBoxPropertyField _tp2Property;

        #endregion

        #region Public properties

        [XmlElement]
        public EQiTestPointsOut1 TestPoint1
        {
            get { return _tp1; }
            set
            {
                if (_tp1 == value)
                    return;

                _tp1 = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public EQiTestPointsOut2 TestPoint2
        {
            get { return _tp2; }
            set
            {
                if (_tp2 == value)
                    return;

                _tp2 = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName { get { return "Qi" + " Power Receiver Emulation:Test Point"; } }

        /// <summary>
        /// Shows both selections as display text joined by " - ", first output first.
        /// </summary>
        [XmlIgnore]
        public override string InParameter { get { return _enumTypeTP1Converter.ConvertToString(_tp1) + " - " + _enumTypeTP2Converter.ConvertToString(_tp2); } }

        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Generates script command properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call creates a fresh pair of fields, which replaces any earlier pair held in
            // the members.
            _tp1Property = new ComboBoxPropertyField("OUT1 Test Point",
                                                        "Select the Test Point to be redirected to the output",
                                                        PropertyHelper<CRQiTestPoint>.GetProperty(t => t.TestPoint1),
                                                        this);
            _tp2Property = new ComboBoxPropertyField("OUT2 test point",
                                                       "Select the Test Point to be redirected to the output",
                                                       PropertyHelper<CRQiTestPoint>.GetProperty(t => t.TestPoint2),
                                                       this);
            // Must come after both fields are created, since InitializeRange returns at once if
            // either is null.
            InitializeRange();
            var fields = new List<PropertyField>
                    {
                        _tp1Property,
                        _tp2Property
                    };
            return fields;
        }

        /// <summary>
        /// Indicates if the protocol is supported
        /// </summary>
        /// <param name="coupler">The coupler</param>
        /// <returns>True, if the protocol is not null</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
            return protocol != null;
        }

        /// <summary>
        /// Get the description of the command usable as a tool tip.
        /// </summary>
        public override string ToolTipText { get { return "Select the Test Point"; } }

        /// <summary>
        /// Get the description of the command usable as a help.
        /// </summary>
        public override string DescriptionText { get { return "Select the Test Point to be redirected to the output.\nThis command should be called before starting the charging loop"; } }

        public override string[] Arborescence { get { return _arborescence; } }

        private void InitializeRange()
        {
            // Covers calls made before GetProperties has created the fields.
            if ((_tp1Property == null) || (_tp2Property == null))
                return;

            // TP1
            var possibleValues = new Dictionary<string, object>();
            // Choices are offered only when the plugin has a coupler that exposes the protocol.
            // Otherwise the combo box gets an empty dictionary.
            if (CScriptPlugin.Coupler != null)
            {
                var protocol = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
                if (protocol != null)
                {
                    foreach (EQiTestPointsOut1 timing in Enum.GetValues(typeof(EQiTestPointsOut1)))
                    {
                        var text = _enumTypeTP1Converter.ConvertToString(timing);
                        // Enum members for which the converter gives no text are left out of the
                        // list.
                        if (string.IsNullOrEmpty(text))
                            continue;

                        // Dictionary.Add throws on a duplicate key, so every listed member needs
                        // distinct display text.
                        possibleValues.Add(text, timing);
                    }
                }
            }
            _tp1Property.PossibleValues = possibleValues;

            // TP2
            possibleValues = new Dictionary<string, object>();
            // Fills the second output's choices the same way, using the second enum and its
            // converter.
            if (CScriptPlugin.Coupler != null)
            {
                var protocol = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
                if (protocol != null)
                {
                    foreach (EQiTestPointsOut2 timing in Enum.GetValues(typeof(EQiTestPointsOut2)))
                    {
                        var text = _enumTypeTP2Converter.ConvertToString(timing);
                        if (string.IsNullOrEmpty(text))
                            continue;

                        possibleValues.Add(text, timing);
                    }
                }
            }
            _tp2Property.PossibleValues = possibleValues;
        }

        /// <summary>
        /// Clones the command
        /// </summary>
        /// <returns>The clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies both selections, the return code and the name. The new instance's combo box
            // fields stay null until its own GetProperties call.
            var cmd = new CRQiTestPoint { ExpectedReturnCode = ExpectedReturnCode, Name = Name, TestPoint1 = _tp1, TestPoint2 = _tp2 };
            return cmd;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="coupler">The coupler</param>
        /// <param name="args">The script command arguments</param>
        /// <param name="parent">The command parent</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The direct cast that follows assumes the coupler exposes IRQiMobileDevice. Exists is
            // the check that does not throw.
            base.ExecuteNative(coupler, args, parent);

            // Get the protocol interface
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // TP1
            ushort value = 0x0000;
            // The first write has 0x00 in the upper byte, with the first output's enum value added
            // below it, so a value of 2 is sent as 0x0002.
            value += (ushort)_tp1;
            // TestPoints is set once per output, first output before second.
            protocol.TestPoints = value;

            // TP2
            value = 0x0100;
            // The second write starts from 0x0100, so the second output's value sits below an
            // upper byte of 0x01 and a value of 3 is sent as 0x0103.
            value += (ushort)_tp2;
            protocol.TestPoints = value;
        }
        #endregion
    }
}
