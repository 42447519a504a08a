/*
 * Builds a script step that writes one protocol timing of the emulated Qi power transmitter. The
 * step holds which timing to change and its duration in milliseconds. GetProperties creates the
 * combo box and numeric field that edit the Timing and Value properties. Once the numeric field
 * exists, choosing a new timing resets Value to that timing's preset from SetDefaultValue.
 * InParameter summarises the pair for display, CloneWithSameArgs copies it, and ExecuteNative
 * sends it to the coupler's base station interface after the base class has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;

namespace LanraRa.ScriptCommand.RQiBaseStation.Parameters
{
    /// <summary>
    /// This classe wrap CRQiTimings command.
    /// </summary>
    public class CRQiTimings : CAbstractCommand
    {
        #region Fields

        /// <summary>
        /// Stays null until GetProperties runs; the Timing setter treats a non-null field as the
        /// sign that an editor exists and that Value should follow the selected timing.
        /// </summary>
        private NumericUpDownField _valueField;

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value, while _value starts at the
        /// OldTpDampMin preset of 65 ms.
        /// </summary>
        private EQiTimings _timing;

        private int _value = SetDefaultValue(EQiTimings.OldTpDampMin);

        private readonly EnumTypeConverter _enumTypeConverter =
            new EnumTypeConverter(typeof(EQiTimings));

        private readonly string[] _arborescence = { "Qi", "Power Transmitter Emulation", "Initial Parameters", "Timings" };

        #endregion

        #region Properties

        [XmlElement]
        public EQiTimings Timing
        {
            get { return _timing; }
            set
            {
                if (_timing == value) return;

                _timing = value;

                // default value
                if (_valueField != null)
                {
                    // Picking a timing in the editor replaces any duration typed earlier with that
                    // timing's preset; for example, switching to HoldOffTime sets Value to 23000,
                    // and UpdateValue pushes it back into the numeric field. During XML loading or
                    // cloning the field is still null, so a stored Value is kept.
                    Value = SetDefaultValue(_timing);
                    _valueField.UpdateValue();
                }

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlElement]
        public int Value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;

                _value = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:Timings"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Reads like "<timing name>: 1,500" followed by the millisecond unit; the N0
                // format with the invariant culture adds comma group separators and no decimals.
                return _enumTypeConverter.ConvertToString(_timing) 
                    + ": " 
                    + _value.ToString("N0", CultureInfo.InvariantCulture)
                    + CMeasureUnitValues.Millisecond;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        public override IEnumerable<PropertyField> GetProperties()
        {
            var timingField = new ComboBoxPropertyField("Timing", "Timing to be modified",
                                        PropertyHelper<CRQiTimings>.GetProperty(t => t.Timing), this);

            // The timing list is filled only when the plugin's current coupler exposes a base
            // station interface; otherwise the combo box gets an empty dictionary.
            var item = new Dictionary<string, object>();
            if (CScriptPlugin.Coupler != null)
            {
                var baseStation = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation;
                if (baseStation != null)
                {
                    // Every enum value whose converted display text is non-empty becomes an entry
                    // keyed by that text, so the combo box maps shown names back to enum values.
                    foreach (EQiTimings timing in Enum.GetValues(typeof(EQiTimings)))
                    {
                        String value = _enumTypeConverter.ConvertToString(timing);
                        if (!String.IsNullOrEmpty(value))
                        {
                            item.Add(value, timing);
                        }
                    }
                }
            }

            timingField.PossibleValues = item;
            timingField.DefaultValue = EQiTimings.OldTpDampMin;

            int max = int.MaxValue;

            // The editor accepts durations from 0 up to int.MaxValue milliseconds.
            _valueField = new NumericUpDownField("Duration", "Timing duration",
                                                PropertyHelper<CRQiTimings>.GetProperty(t => t.Value), FieldType.NumericUpDown,
                                                0, max,
                                                this);
            _valueField.Unit = CMeasureUnitValues.Millisecond;

            var properties = new List<PropertyField> { timingField, _valueField };
            return properties;
        }

        #region Actions
        /// <summary>
        /// Test if command match with the ConnectionString.
        /// Overiden from <see cref="IScriptCommand"/>.
        /// </summary>
        /// <param name="coupler">The tester's coupler</param>
        /// <returns>Returns true if command match with the connectionString given in parameter.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            return (coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation) as IRQiBaseStation != null);
        }

        /// <summary>
        /// Gets the tooltip text. This information is display on step block.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText { get { return "Select protocol timings"; } }

        /// <summary>
        /// Gets the description text. This information is display on a tooltip in the toolbar.
        /// </summary>
        /// <value>The description text.</value>
        public override string DescriptionText
        {
            get { return "Select protocol timings.\nThis command should be called before starting the charging loop"; }
        }

        /// <summary>
        /// Gets the arborescence of the command in the tree view.
        /// </summary>
        /// <value>The arborescence.</value>
        public override string[] Arborescence { get { return _arborescence; } }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CRQiTimings();
            command.ExpectedReturnCode = ExpectedReturnCode;
            command.Name = Name;

            // Timing is set before Value so that the copied duration is what ends up in the clone;
            // the new instance has no value field yet, so here the Timing setter leaves Value
            // alone in either order.
            command.Timing = _timing;
            command.Value = _value;

            return command;

        }

        /// <summary>
        /// Executes the native.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The args.</param>
        /// <param name="parent">The parent.</param>
        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);


            var baseStation = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.RQiBaseStation);
            // The stored milliseconds are multiplied by 1000 before being handed over as an
            // unsigned 32-bit count, so 65 becomes 65000.
            baseStation.SetTiming(_timing, (UInt32)(_value * 1000));
        }

        // duration in ms
        private static int SetDefaultValue(EQiTimings timing)
        {
            // Maps each timing to its preset duration in milliseconds, used both for the initial
            // _value and whenever the editor changes Timing.
            switch (timing)
            {
                case EQiTimings.OldTpDampMin:
                    return 65;
                case EQiTimings.RGap:
                    return 14;
                case EQiTimings.L2ThreshMax:
                    return 90;
                case EQiTimings.L2ThreshMin:
                    return 19;
                // Reserved4 falls through to share the 5 ms preset with AnalogPingDuration.
                case EQiTimings.Reserved4:
                case EQiTimings.AnalogPingDuration:
                    return 5;
                case EQiTimings.Analog_PING_period:
                    return 225;
                case EQiTimings.PingRetryDelay:
                    return 5;
                case EQiTimings.DigitalPingDuration:
                    return 1500;
                case EQiTimings.SpecificParametersTimeout:
                    return 20;
                case EQiTimings.HoldOffTime:
                    return 23000;
                case EQiTimings.NegotiationTimeout:
                case EQiTimings.ConfigurationTimeout:
                    return 2000;
                case EQiTimings.RpPingPeriod:
                    return 500;
                // Any timing not listed above gets a preset of 0.
                default:
                    return 0;
            }
        }

    }
}
