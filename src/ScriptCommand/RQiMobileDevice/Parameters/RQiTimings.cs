/*
 * Defines a script command that sets one chosen protocol timing of the coupler's RQi mobile device
 * to a duration. The command holds a timing selector and a duration in milliseconds.
 * SetDefaultValue supplies each timing's default, and the duration resets to it whenever the
 * timing changes while the editing fields exist. GetProperties builds the timing combo box, filled
 * only when the plugin's coupler exposes the protocol, and the duration field that the Timing
 * setter refreshes. ExecuteNative multiplies the duration by 1000 before sending it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiMobileDevice;
using MPModel.Tools.Enums;

namespace LanraRa.ScriptCommand.RQiMobileDevice.Parameters
{
    public class RQiTimings : CAbstractCommand, IScriptCommand
    {
        #region Private members

        /// <summary>
        /// Maps each timing to its default duration in milliseconds. TperPrAck and Tretrystart
        /// share 15, TtimeoutTx and TwTx share 700, and any timing not listed falls through to 0.
        /// </summary>
        private static int SetDefaultValue(EQiTimings timing)
        {
            switch (timing)
            {
                case EQiTimings.Tchrgstart:
                    return 25;

                case EQiTimings.Texpiry:
                    return 5;

                case EQiTimings.Tlimit:
                    return 250;

                case EQiTimings.TperPrAck:
                case EQiTimings.Tretrystart:
                    return 15;

                case EQiTimings.Tpoll:
                    return 2000;

                case EQiTimings.Tsync:
                    return 30;

                case EQiTimings.Tsupervision:
                    return 7;

                case EQiTimings.TstartCommsFrame:
                    return 40;

                case EQiTimings.TtimeoutTx:
                case EQiTimings.TwTx:
                    return 700;

                case EQiTimings.Twait:
                    return 200;
            }
            return 0;
        }

        private readonly string[] _arborescence = { "Qi", "Power Receiver Emulation", "Initial Parameters", "Timings" };
        private readonly EnumTypeConverter _enumTypeConverter = new EnumTypeConverter(typeof(EQiTimings));
        private EQiTimings _timing;
        /// <summary>
        /// Starts at 40, the TstartCommsFrame default, which is also the combo box's default
        /// choice.
        /// </summary>
        private int _value = SetDefaultValue(EQiTimings.TstartCommsFrame);
        /// <summary>
        /// Null until GetProperties runs. Once set, it tells the Timing setter to reset the
        /// duration and refresh the field.
        /// </summary>
        private NumericUpDownField _valueField;

        #endregion

        #region Public properties

        [XmlElement]
        public EQiTimings Timing
        {
            get { return _timing; }
            set
            {
                if (_timing == value)
                    return;

                _timing = value;
                // The reset happens only once the fields exist, so deserialization and cloning
                // keep the stored duration. Choosing Tpoll in the editor, for example, sets Value
                // to 2000 and refreshes the field.
                if (_valueField != null)
                {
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
                if (_value == value)
                    return;

                _value = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName { get { return "Qi" + " Power Receiver Emulation:Timings"; } }

        /// <summary>
        /// Shows the timing text, a colon and the duration with the millisecond unit, so Tsync at
        /// 30 gives its display text followed by ": 30" and the unit.
        /// </summary>
        [XmlIgnore]
        public override string InParameter { get { return _enumTypeConverter.ConvertToString(_timing) + ": " + _value.ToString("N0", CultureInfo.InvariantCulture) + CMeasureUnitValues.Millisecond; } }

        [XmlIgnore]
        public override string OutParameter { get { return string.Empty; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Generates script command properties
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var timing = new ComboBoxPropertyField("Timing",
                                                   "Timing to be modified",
                                                   PropertyHelper<RQiTimings>.GetProperty(t => t.Timing),
                                                   this);
            var possibleValues = new Dictionary<string, object>();
            // The timing list is filled only when the plugin has a coupler exposing the protocol.
            // Otherwise the combo box gets no choices.
            if (CScriptPlugin.Coupler != null)
            {
                var protocol = CScriptPlugin.Coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice) as IRQiMobileDevice;
                if (protocol != null)
                {
                    foreach (EQiTimings currentTiming in Enum.GetValues(typeof(EQiTimings)))
                    {
                        var text = _enumTypeConverter.ConvertToString(currentTiming);
                        // Timings with no display text are skipped. Dictionary.Add would throw if
                        // two timings shared the same text.
                        if (string.IsNullOrEmpty(text))
                            continue;

                        possibleValues.Add(text, currentTiming);
                    }
                }
            }
            timing.PossibleValues = possibleValues;
            timing.DefaultValue = EQiTimings.TstartCommsFrame;

            // The duration field accepts 0 up to int.MaxValue and is kept so the Timing setter can
            // refresh it.
            _valueField = new NumericUpDownField("Duration",
                                                 "Timing duration",
                                                 PropertyHelper<RQiTimings>.GetProperty(t => t.Value),
                                                 FieldType.NumericUpDown, 0, int.MaxValue, this) { Unit = CMeasureUnitValues.Millisecond };

            return new List<PropertyField>
                    {
                        timing,
                        _valueField
                    };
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
        public override string ToolTipText { get { return "Select protocol timings"; } }

        /// <summary>
        /// Get the description of the command usable as a help.
        /// </summary>
        public override string DescriptionText { get { return "Select protocol timings.\nThis command should be called before starting the charging loop"; } }

        public override string[] Arborescence { get { return _arborescence; } }

        /// <summary>
        /// Clones the command
        /// </summary>
        /// <returns>The clone</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance has no duration field yet, so setting Timing does not overwrite the
            // copied Value, whatever the initializer order.
            var cmd = new RQiTimings { ExpectedReturnCode = ExpectedReturnCode, Name = Name, Timing = _timing, Value = _value };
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
            // The direct cast that follows assumes the coupler exposes IRQiMobileDevice. Only
            // Exists checks this.
            base.ExecuteNative(coupler, args, parent);

            // Get the protocol interface
            var protocol = (IRQiMobileDevice)coupler.GetProtocolInterface(EProtocolInterface.RQiMobileDevice);

            // The millisecond duration is multiplied by 1000 and cast to uint, then passed with
            // the selected timing, so 40 is sent as 40000.
            protocol.SetTiming(_timing, (uint)(_value * 1000));
        }
        #endregion
    }
}
