/*
 * Switches on the RF field of a contactless coupler, either at the configured value or at a
 * strength the user gives in percent, per‑thousand or millivolts, and then waits a set delay.
 * GetProperties builds the editor fields from the current coupler's reported RF features and keeps
 * the mode and value fields in members. Once those fields exist, a Mode change goes through
 * ChangeFields, which updates them and resets RfFieldValue to a mode default held to GetMaximum.
 * ExecuteNative reads the Rx channel state before powering on, may adjust the Rx channel
 * afterwards, then sleeps for Tempo milliseconds.
 */
using System;
using System.Collections.Generic;
using MPSDK;
using MPSDK.Config.FeatureSupports.Contactless;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.R14443
{
    public class CR14443_PowerOn : CAbstractCommand, IScriptCommand
    {
        #region Class members

        /// <summary>
        /// Upper bound of the delay field built in GetProperties.
        /// </summary>
        private const int MaxTimeout = int.MaxValue;
        private const int DefaultTempo = 20;
        /// <summary>
        /// Margin in milliseconds that the Tempo setter keeps between the delay and Timeout.
        /// </summary>
        private const int AdditionalTimeout = 500;

        /// <summary>
        /// Config means the value from the coupler configuration is used; the other members name
        /// the unit of RfFieldValue.
        /// </summary>
        public enum ERfFieldMode { Config = 0, Percent, Perthousand, Mv }

        private int _tempo = DefaultTempo;
        /// <summary>
        /// Null until GetProperties runs; ChangeFields checks for null before touching it.
        /// </summary>
        private ComboBoxPropertyField _modeField;
        private ERfFieldMode _mode;
        /// <summary>
        /// Null until GetProperties runs; while null, a Mode change leaves RfFieldValue untouched.
        /// </summary>
        private NumericUpDownField _valueField;
        private int _rfFieldValue;

        #endregion // Class members

        #region Class interface

        private readonly string[] _arborescence = new[]
        {
            "Contactless Common",
            "Power On"
        };

        #endregion // Class interface

        public CR14443_PowerOn()
        {
            // _mode already holds Config, the enum default of 0, so the setter sees no change:
            // ChangeFields is not called, no event is raised and RfFieldValue stays 0.
            Mode = ERfFieldMode.Config;
        }

        #region Properties

        /// <summary>
        /// Script command type
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Default name of the script command
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            // Gives "Contactless Common:Power On".
            get { return _arborescence[0].Trim() + ":" + _arborescence[1].Trim(); }
        }

        /// <summary>
        /// Input parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Config and any other unnamed value fall to the default branch, so no number is
                // shown for them.
                switch (Mode)
                {
                    case ERfFieldMode.Percent:
                        return "RF Field applied = " + RfFieldValue + " %";
                    case ERfFieldMode.Perthousand:
                        return "RF Field applied = " + RfFieldValue + " ‰";
                    case ERfFieldMode.Mv:
                        return "RF Field applied = " + RfFieldValue + " mV (on 50 Ω antenna)";
                    default:
                        return "RF Field applied = Default value";
                }
            }
        }

        /// <summary>
        /// Output parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }

        }

        /// <summary>
        /// Test if the command is valid for the Coupler.
        /// </summary>
        /// <param name="coupler">Coupler.</param>
        /// <returns>True if exists.</returns>
        public override bool Exists(ICoupler coupler)
        {
            // Only the coupler type is checked; RF feature support is read later, in
            // GetProperties.
            var iCoupler = coupler as CouplerContactless;
            return iCoupler != null;
        }

        ///<summary>
        ///Get the corresponding ToolTip text.
        ///</summary>
        ///<returns>
        ///Returns the corresponding ToolTip text of the command
        ///</returns>
        public override string ToolTipText { get { return _arborescence[1]; } }

        ///<summary>
        ///Get the corresponding DescriptionText.
        ///</summary>
        ///<returns>
        ///Returns the corresponding Description text of the command
        ///</returns>
        public override string DescriptionText { get { return "Set the RF field strength to the default value or to a value specified by the user"; } }

        ///<summary>
        ///Return the arborescence of the command to construct XX menu
        ///</summary>
        ///<returns>Return an array of string</returns>
        public override string[] Arborescence { get { return _arborescence; } }

        ///<summary>
        ///Get the corresponding image;
        ///</summary>
        [System.Xml.Serialization.XmlIgnore]
        public override int ImageIndex { get { return 1; } }

        [System.Xml.Serialization.XmlElement]
        public ERfFieldMode Mode
        {
            get { return _mode; }
            set
            {
                // The guard skips the field reset for repeated assignments of the same mode.
                // ChangeFields runs before the event, so listeners see the reset value.
                if (_mode != value)
                {
                    _mode = value;
                    ChangeFields();
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Tempo.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int Tempo
        {
            get { return _tempo; }
            set
            {
                if (_tempo != value)
                {
                    // Timeout is only ever raised here. Example: Tempo 1000 with Timeout 800 gives
                    // Timeout 1500; with Timeout 2000 it is kept.
                    if (value + AdditionalTimeout > Timeout)
                        Timeout = value + AdditionalTimeout;

                    _tempo = value;
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// RF Field Value
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int RfFieldValue
        {
            get { return _rfFieldValue; }
            set
            {
                // Raises the change event only for a different value, which also applies to the
                // resets done by ChangeFields and the clamping in GetProperties and GetMaximum.
                if (_rfFieldValue != value)
                {
                    _rfFieldValue = value;
                    OnUserInterfaceDescriptionChanged(new EventArgs());
                }
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Get the command properties.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // The delay field is always returned first; the mode and value fields are added only
            // when a contactless coupler is current.
            var props = new List<PropertyField>();

            // Tempo.
            var tempoField = new NumericUpDownField("Delay after Power On",
                                                    "This delay will be applied after the RF Field is switched on.",
                                                    PropertyHelper<CR14443_PowerOn>.GetProperty(t => t.Tempo),
                                                    FieldType.NumericUpDown, 0, MaxTimeout, this)
                                 { Unit = CMeasureUnitValues.Millisecond };
            props.Add(tempoField);

            // Check coupler.
            var coupler = CScriptPlugin.Coupler as CouplerContactless;
            // Without a contactless coupler, only the delay field is returned and _modeField and
            // _valueField keep whatever they held before.
            if(coupler == null)
                return props;
            var currentCoupler = coupler;

            // Mode
            var possibleValues = new Dictionary<string, object>()
                     {
                        {GetLabelFromEnum(ERfFieldMode.Config), ERfFieldMode.Config }
                     };

            // Per‑thousand replaces percent when the coupler supports it, so the combo never
            // offers both; Config is always offered.
            if (currentCoupler.RfGenerationFeatureSupported.RfFieldPowerPerThousandSupported)
                possibleValues.Add(GetLabelFromEnum(ERfFieldMode.Perthousand),
                                   ERfFieldMode.Perthousand);
            else
                possibleValues.Add(GetLabelFromEnum(ERfFieldMode.Percent),
                                   ERfFieldMode.Percent);

            if (currentCoupler.RfGenerationFeatureSupported.RfFieldPowerMvSupported)
                possibleValues.Add(GetLabelFromEnum(ERfFieldMode.Mv),
                                   ERfFieldMode.Mv);

            // The combo keys are the labels from GetLabelFromEnum, and the values are the enum
            // members written back to Mode.
            _modeField = new ComboBoxPropertyField("RF Field Power mode",
                                                   "",
                                                   PropertyHelper<CR14443_PowerOn>.GetProperty(t => t.Mode),
                                                   this)
            {
                PossibleValues = possibleValues,
                DefaultValue = GetLabelFromEnum(Mode)
            };
            props.Add(_modeField);

            // Get maximum power setting for the current mode.
            int max;
            string unit;
            // Same table as GetMaximum. Example: a percent maximum of 100 gives 100 in Percent
            // mode and 1000 in Perthousand mode; Config uses 100.
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    max = currentCoupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported;
                    unit = "%";
                    break;
                case ERfFieldMode.Perthousand:
                    max = currentCoupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported * 10;
                    unit = "‰";
                    break;
                case ERfFieldMode.Mv:
                    max = currentCoupler.RfGenerationFeatureSupported.MaximumRfFieldValueMvSupported;
                    unit = "mV";
                    break;
                default:
                    max = 100;
                    unit = "";
                    break;
            }

            // Keeps a stored value inside the new field's range; this goes through the setter and
            // raises its event.
            if (RfFieldValue > max)
            {
                RfFieldValue = max;
            }

            // RF Field
            _valueField = new NumericUpDownField("RF Field value",
                                                 "Select the RF Field value to apply.",
                                                 PropertyHelper<CR14443_PowerOn>.GetProperty(t => t.RfFieldValue),
                                                 FieldType.NumericUpDown, 0, max, this)
            {
                Enable = (Mode != ERfFieldMode.Config),
                Unit = unit
            };
            props.Add(_valueField);

            return props;
        }

        /// <summary>
        /// Clone the current command.
        /// </summary>
        /// <returns>Return the cloned command.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // RfFieldValue is set before Mode. The Mode setter then runs ChangeFields, but the new
            // object's _valueField is still null, so the copied value is not reset.
            var clone = new CR14443_PowerOn()
            {
                Name = Name,
                RfFieldValue = RfFieldValue,
                Tempo = Tempo,
                Mode = Mode,
                ExpectedReturnCode = ExpectedReturnCode,
            };
            return clone;
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">Script args</param>
        /// <param name="parent">Command parent.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var rf = (IR14443_TypeA)coupler.GetProtocolInterface(MPSDK.Protocol.EProtocolInterface.R14443_A);
            // Starts as the user value and is replaced by the configured value in Config mode; it
            // only decides whether the Rx channel is adjusted.
            var value = RfFieldValue;

            // Config parameters.
            var configInterface = coupler.GetConfigInterface(MPSDK.Config.EConfigInterface.EContactless);
            var param = configInterface.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.RxChannelState);
            // Stays 0 when the coupler has no such parameter, which rules out the adjustment
            // below.
            int rxChannnelStateValue = 0;
            if(param != null)
                rxChannnelStateValue = configInterface.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.RxChannelState).ActualValue;

            // Power On RF Field with config value or current value.
            switch (Mode)
            {
                case ERfFieldMode.Config:
                     // Config value.
                    value = configInterface.GetPhysicalParameter(MPSDK.Config.EPhysicalParameter.RfFieldValue).ActualValue;

                    rf.SetPowerOn();
                    break;

                case ERfFieldMode.Percent:
                    // Each mode passes its own fixed first argument together with RfFieldValue;
                    // the value is not checked against the maximum here.
                    rf.SetFieldStrength(1, RfFieldValue);
                    break;

                case ERfFieldMode.Perthousand:
                    rf.SetFieldStrength(4, RfFieldValue);
                    break;

                case ERfFieldMode.Mv:
                    rf.SetFieldStrength(7, RfFieldValue);
                    break;
            }
            
            // Adjusts only when the parameter exists, its state is 2 and the applied value is
            // nonzero. Example: Percent mode with RfFieldValue 0, or Config mode with a configured
            // value of 0, skips the adjustment.
            if(param != null && rxChannnelStateValue == 2 && value != 0)
                rf.AdjustRxChannel();

            // Blocks the calling thread for Tempo milliseconds after the field is on and any
            // adjustment is done.
            System.Threading.Thread.Sleep(Tempo);
        }

        /// <summary>
        /// Units match those chosen in GetProperties, so the value field shows the same unit after
        /// a mode change.
        /// </summary>
        private string GetUnit()
        {
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    return "%";
                case ERfFieldMode.Perthousand:
                    return "‰";
                case ERfFieldMode.Mv:
                    return "mV";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns 0 when no contactless coupler is current, and then leaves RfFieldValue
        /// unclamped.
        /// </summary>
        private int GetMaximum()
        {
            var coupler = CScriptPlugin.Coupler as CouplerContactless;
            if (coupler == null)
                return 0;

            int max;
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    max = coupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported;
                    break;
                case ERfFieldMode.Perthousand:
                    max = coupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported * 10;
                    break;
                case ERfFieldMode.Mv:
                    max = coupler.RfGenerationFeatureSupported.MaximumRfFieldValueMvSupported;
                    break;
                default:
                    max = 100;
                    break;
            }

            // Side effect: the stored value is held to the new maximum, which raises the
            // RfFieldValue change event.
            if (RfFieldValue > max)
                RfFieldValue = max;
            return max;
        }

        /// <summary>
        /// The labels double as combo keys in GetProperties and as the default combo text; a value
        /// outside the enum throws.
        /// </summary>
        private string GetLabelFromEnum(ERfFieldMode mode)
        {
            switch (mode)
            {
                case ERfFieldMode.Config:
                    return "Default value";
                case ERfFieldMode.Percent:
                    return "% of max field strength";
                case ERfFieldMode.Perthousand:
                    return "‰ of max field strength";
                case ERfFieldMode.Mv:
                    return "Voltage on 50 Ω";
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }
        }


        /// <summary>
        /// Runs on each mode change. It updates the fields already built and resets RfFieldValue to
        /// the mode default: 0, 100 %, 1000 ‰ or 10000 mV, held to the mode's maximum.
        /// </summary>
        private void ChangeFields()
        {
            if (_modeField != null)
            {
                _modeField.Description = SetModeDescription();
            }

            if (_valueField != null)
            {
                _valueField.Unit = GetUnit();
                _valueField.Enable = (Mode != ERfFieldMode.Config);
                // The default is set before GetMaximum runs, so GetMaximum clamps the new default.
                // Example: switching to Mv on a coupler whose mV maximum is 5000 sets 10000, then
                // 5000, and MaxValue becomes 5000.
                switch (Mode)
                {
                    case ERfFieldMode.Config:
                        RfFieldValue = 0;
                        break;
                    case ERfFieldMode.Mv:
                        RfFieldValue = 10000;
                        break;
                    case ERfFieldMode.Percent:
                        RfFieldValue = 100;
                        break;
                    default:
                        RfFieldValue = 1000;
                        break;
                }
                // Per‑thousand falls to the default case above, so it starts at 1000.
                _valueField.MaxValue = GetMaximum();
                // Runs after MaxValue is set, so the field shows the clamped value within its new
                // range.
                _valueField.UpdateValue();
            }
        }

        /// <summary>
        /// Returns the text shown as the mode combo's description; Config and any unnamed value get
        /// the default‑value text.
        /// </summary>
        private string SetModeDescription()
        {
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    return "This mode will apply a percentage of the maximum field strength that the lower tester can deliver.";
                case ERfFieldMode.Perthousand:
                    return "This mode will apply a percentage expressed in ‰ of the maximum field strength that the lower tester can deliver.";
                case ERfFieldMode.Mv:
                    return "This mode will apply a RF Field expressed in mV that is the voltage that will be generated on an impedance equal to 50 Ohms.";
                default:
                    return "This mode will apply the default RF Field value configured int the Config panel of MPManager";
            }
        }

        #endregion
    }
}
