#region Using Directives

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using MPModel.Tools.Enums;

#endregion

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// Select the Test Point on the Qi Base Station device.
    /// </summary>
    public class CRQiTestPoint : CAbstractCommand
    {
        /// <summary>
        /// Gives each test point its display text; it is used both for InParameter and for the
        /// combo box entries.
        /// </summary>
        private readonly EnumTypeConverter _enumTypeTPConverter = new EnumTypeConverter(typeof(EQiTestPoints));
        private EQiTestPoints _tp1;
        private EQiTestPoints _tp2;
        private ComboBoxPropertyField _tp1Property;
        private ComboBoxPropertyField _tp2Property;

        /// <summary>
        /// true if device interface exists, otherwise false
        /// </summary>
        /// <returns>flag indicating whether object exists or not</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            IRQiBaseStation device = coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
            return device != null;
        }

        /// <summary>
        /// Gets and Sets the test point redirected to the first output
        /// </summary>
        [XmlElement]
        public EQiTestPoints TestPoint1
        {
            get { return _tp1; }
            set
            {
                if (_tp1 != value)
                {
                    _tp1 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and Sets the test point redirected to the second output
        /// </summary>
        [XmlElement]
        public EQiTestPoints TestPoint2
        {
            get { return _tp2; }
            set
            {
                if (_tp2 != value)
                {
                    _tp2 = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets default Name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get { return ("Qi").Trim() + " Power Transmitter Emulation:Test Point"; }
        }

        /// <summary>
        /// Gets the in parameter of the command as a string
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            // Shown as "OUT1 - OUT2" using the converter's display names.
            get { return _enumTypeTPConverter.ConvertToString(_tp1) + " - " + _enumTypeTPConverter.ConvertToString(_tp2); }
        }

        /// <summary>
        /// Gets the out-parameter of the command.
        /// </summary>
        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets all the settings of the CRQiTestPoint Class. 
        /// <returns>Settings of the CRQiTestPoint Class</returns>
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The fields are kept in members so InitializeRange can fill their possible values
            // after they are created.
            _tp1Property = new ComboBoxPropertyField("OUT1 Test Point",
                        "Select the Test Point to be redirected to the output",
                        PropertyHelper<CRQiTestPoint>.GetProperty(t => t.TestPoint1),
                        this);
            _tp2Property = new ComboBoxPropertyField("OUT2 test point",
                    "Select the Test Point to be redirected to the output",
                    PropertyHelper<CRQiTestPoint>.GetProperty(t => t.TestPoint2),
                    this);

            // Must run after both fields are created, because InitializeRange returns early while
            // either one is null.
            InitializeRange();
            List<PropertyField> list = new List<PropertyField>
                {
                   _tp1Property,
                   _tp2Property
                };
            return list;
        }

        private void InitializeRange()
        {
            // Guards against calls made before GetProperties has built the fields.
            if (_tp1Property == null || _tp2Property == null)
            {
                return;
            }

            // This stays empty when no base station coupler is connected, so the combo boxes then
            // offer no choices.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            if (CScriptPlugin.Coupler != null)
            {
                IRQiBaseStation cmd = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation) as IRQiBaseStation;
                if (cmd != null)
                {
                    foreach (EQiTestPoints i in Enum.GetValues(typeof(EQiTestPoints)))
                    {
                        string stResult = _enumTypeTPConverter.ConvertToString(i);
                        // Values without a display name are left out of the choices.
                        if (!string.IsNullOrEmpty(stResult))
                        {
                            // Add throws if two values convert to the same text, so display names
                            // must be unique.
                            dictionary.Add(stResult, i);
                        }
                    }
                }
            }
            // Both outputs share one dictionary instance and therefore offer the same list.
            _tp1Property.PossibleValues = dictionary;
            _tp2Property.PossibleValues = dictionary;
        }

        /// <summary>
        /// Description of the ToolTip
        /// </summary>
        public override string ToolTipText
        {
            get { return "Select the Test Point"; }
        }

        /// <summary>
        /// Description of the Command
        /// </summary>
        public override string DescriptionText
        {
            get { return "Select the Test Point to be redirected to the output.\nThis command should be called before starting the charging loop"; }
        }

        private readonly string[] _arborescence = new[] { "Qi", "Power Transmitter Emulation", "Initial Parameters", "Test Point" };

        /// <summary>
        /// Set the structure in the command tree
        /// </summary>
        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Clone the command with same arguments.
        /// </summary>
        /// <returns>Return a clone of the command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            CRQiTestPoint command = new CRQiTestPoint
            {
                ExpectedReturnCode = ExpectedReturnCode,
                Name = Name,
                TestPoint1 = _tp1,
                TestPoint2 = _tp2,
            };
            return command;
        }

        /// <summary>
        /// Executes the Native method built into MPGui 
        /// </summary>
        /// <param name="coupler">BencUSB Coupler(device)</param>
        /// <param name="args">ScriptCommandArgs arguments</param>
        /// <param name="parent">Parent command</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // Call the base to fill ExecutedCommand property correctly for external commands
            base.ExecuteNative(coupler, args, parent);
            IRQiBaseStation device = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStationEmulation);
            // Two separate writes are made. The low byte carries the test point and the high byte
            // selects the output: 0x000 plus tp1 for OUT1, and 0x100 plus tp2 for OUT2.
            ushort testPoints = 0;
            testPoints += (ushort)_tp1;
            device.TestPoints = testPoints;
            // For example, tp2 = 3 is written as 0x103. Order matters, since each write addresses
            // one output.
            testPoints = 0x100;
            testPoints += (ushort)_tp2;
            device.TestPoints = testPoints;
        }
    }
}
