/*
 * Holds one contactless sequencer step that switches the RF field on at a chosen strength and then
 * waits an optional delay. Mode selects where the strength comes from: the coupler's contactless
 * config, or a user value in %, ‰ or mV. The editor fields built by GetProperties are cached so
 * that a later Mode change can update their unit, range and default. At execution, UpdateRfField
 * copies the current mode and value into the single CClRfField action, which is sent to the
 * coupler and may be followed by a delay action.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Config;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using ERfFieldMode = LanraRa.ScriptCommand.R14443.CR14443_PowerOn.ERfFieldMode;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_PowerOn : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        private const int DefaultTempo = 20;
        /// <summary>
        /// Margin added to Tempo when the Tempo setter raises Timeout.
        /// </summary>
        private const int AdditionalTimeout = 500;
        private const int MaxTimeout = int.MaxValue;
        /// <summary>
        /// The single action object sent to the coupler. It is created once and carries the
        /// PropertyChanged subscription, so it is updated in place and never replaced.
        /// </summary>
        private readonly CClRfField _rfField;
        private readonly string[] m_arborescence = { "Reader Sequencer", "Add (Action)", "Add Common", "Power On" };
        private ERfFieldMode _mode;
        private int _rfFieldValue;
        private int _tempo = DefaultTempo;
        private NumericUpDownField _valueField;
        private ComboBoxPropertyField _modeField;

        public CSeqCl_PowerOn()
        {
            // No property fields exist yet, so ChangeFields does not load a mode default here and
            // RfFieldValue keeps its initial value.
            Mode = ERfFieldMode.Config;
            if (CScriptPlugin.Coupler != null)
            {
                _rfField = new CClRfField(CScriptPlugin.Coupler);

                // Get configured RF field strength from MPManager config
                IConfigInterface contactlessConfigInterface = CScriptPlugin.Coupler.GetConfigInterface(EConfigInterface.Contactless);
                if (contactlessConfigInterface != null)
                {
                    IPhysicalParameter rfFieldValuePPM = contactlessConfigInterface.GetPhysicalParameter(EPhysicalParameter.RfFieldStrengthPPM);
                    if (rfFieldValuePPM != null)
                    {
                        // Starting strength: a "%" value is used as is, and any other unit is
                        // scaled down by ten (an actual value of 800 becomes 80). A virtual
                        // coupler, a missing config or parameter, or an exception all fall back to
                        // Maxi.
                        if (!CScriptPlugin.Coupler.IsVirtual)
                        {
                            try
                            {
                                if (rfFieldValuePPM.Unit.ActiveUnit == "%")
                                {
                                    _rfField.ParameterValue = rfFieldValuePPM.ActualValue;
                                }
                                else
                                {
                                    _rfField.ParameterValue = rfFieldValuePPM.ActualValue / 10;
                                }
                            }
                            catch
                            {
                                _rfField.ParameterValue = _rfField.Maxi;
                            }
                        }
                        else
                        {
                            _rfField.ParameterValue = _rfField.Maxi;
                        }
                    }
                    else
                    {
                        _rfField.ParameterValue = _rfField.Maxi;
                    }
                }
                else
                {
                    _rfField.ParameterValue = _rfField.Maxi;
                }
            }
            else
            {
                // Without a coupler the action is built unbound, with a strength of 100.
                _rfField = new CClRfField { ParameterValue = 100 };
            }

            // Forwards changes to the action's parameters through the base class handler.
            _rfField.PropertyChanged += parameter_PropertyChanged;

        }

        [XmlElement]
        public CClRfField RfField
        {
            get
            {
                return _rfField;
            }
            set
            {
                // Only ParameterValue is copied into the existing instance, so an assigned or
                // deserialized field never replaces the object that holds the PropertyChanged
                // subscription. A null value is ignored.
                if (_rfField != null && value != null)
                {
                    _rfField.ParameterValue = value.ParameterValue;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Power On"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Summary text for the step. Config, and any mode without its own case, shows
                // "Default value" instead of a number.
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

        [XmlElement]
        public ERfFieldMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                // The mode is applied only when it changes. ChangeFields then loads the new mode's
                // default, which overwrites any value the user entered once the property fields
                // exist.
                if (_mode != value)
                {
                    _mode = value;
                    ChangeFields();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int Tempo
        {
            get
            {
                return _tempo;
            }
            set
            {
                if (_tempo != value)
                {
                    // Timeout only grows and is kept at least 500 above the delay. For example,
                    // Tempo 2000 with Timeout 1000 raises Timeout to 2500, while Tempo 100 with
                    // Timeout 1000 leaves it unchanged.
                    if (value + AdditionalTimeout > Timeout)
                    {
                        Timeout = value + AdditionalTimeout;
                    }
                    _tempo = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public int RfFieldValue
        {
            get
            {
                return _rfFieldValue;
            }
            set
            {
                if (_rfFieldValue != value)
                {
                    _rfFieldValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var properties = new List<PropertyField>();
            // The delay field is always present and accepts 0 to int.MaxValue.
            var delayField = new NumericUpDownField(
                "Delay",
                "Set a waiting delay in ms",
                PropertyHelper<CSeqCl_PowerOn>.GetProperty(t => t.Tempo),
                FieldType.NumericUpDown,
                0,
                MaxTimeout,
                this)
            {
                Unit = CMeasureUnitValues.Millisecond
            };
            properties.Add(delayField);

            // Without a contactless coupler, only the delay can be edited.
            var contactlessCoupler = CScriptPlugin.Coupler as CouplerContactless;
            if (contactlessCoupler == null)
            {
                return properties;
            }

            // Labels from GetLabelFromEnum are the combo keys. Config and Percent are always
            // offered, and Mv only when the coupler reports mV support. Perthousand is never
            // listed here.
            var v = new Dictionary<string, object>
            {
                { GetLabelFromEnum(ERfFieldMode.Config), ERfFieldMode.Config }
            };
            v.Add(GetLabelFromEnum(ERfFieldMode.Percent), ERfFieldMode.Percent);
            if (contactlessCoupler.RfGenerationFeatureSupported.RfFieldPowerMvSupported)
            {
                v.Add(GetLabelFromEnum(ERfFieldMode.Mv), ERfFieldMode.Mv);
            }

            _modeField = new ComboBoxPropertyField(
                "RF Field Power mode",
                "",
                PropertyHelper<CSeqCl_PowerOn>.GetProperty(t => t.Mode),
                this)
            {
                PossibleValues = v,
                DefaultValue = GetLabelFromEnum(Mode)
            };
            properties.Add(_modeField);

            // Range and unit follow the mode. Perthousand is ten times the percent maximum (100
            // becomes 1000). Config and any other mode get 0–100 with no unit.
            int max;
            string unit;
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    max = contactlessCoupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported;
                    unit = "%";
                    break;

                case ERfFieldMode.Perthousand:
                    max = contactlessCoupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported * 10;
                    unit = "‰";
                    break;

                case ERfFieldMode.Mv:
                    max = contactlessCoupler.RfGenerationFeatureSupported.MaximumRfFieldValueMvSupported;
                    unit = "mV";
                    break;

                default:
                    max = 100;
                    unit = "";
                    break;
            }
            
            // The stored value is clamped before the field is built, so the editor never starts
            // above its maximum.
            if (RfFieldValue > max)
            {
                RfFieldValue = max;
            }
            // Kept in _valueField so that ChangeFields can change its unit, range and enabled
            // state later. It is disabled in Config mode, where the strength comes from the
            // coupler config.
            _valueField = new NumericUpDownField("RF Field value",
                "Select the RF Field value to apply.",
                PropertyHelper<CSeqCl_PowerOn>.GetProperty(t => t.RfFieldValue),
                FieldType.NumericUpDown,
                0,
                max,
                this)
            {
                Enable = Mode != ERfFieldMode.Config,
                Unit = unit
            };

            properties.Add(_valueField);

            return properties;
        }

        public override bool Exists(ICoupler coupler)
        {
            // The step is available only on couplers that support the RF field control action.
            bool retValue = Exists(coupler, ESeqAction.RadioFrequencyFieldControl);
            return retValue;
        }

        public override string ToolTipText
        {
            get { return "Power On"; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Set the RF field strength to the default value or to a value specified by the user";
            }
        }

        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Runs just before execution, so the config value is read fresh each time. Without a
        /// coupler the action keeps its value, and a missing config interface forces Maxi.
        /// </summary>
        private void UpdateRfField()
        {
            if (CScriptPlugin.Coupler == null)
            {
                return;
            }

            // Get configured RF field strength from MPManager config
            IConfigInterface contactlessConfigInterface = CScriptPlugin.Coupler.GetConfigInterface(EConfigInterface.Contactless);
            if (contactlessConfigInterface == null)
            {
                _rfField.ParameterValue = _rfField.Maxi;
                return;
            }
            try
            {
                // Config uses the same rule as the constructor ("%" as is, otherwise divided by
                // ten), but without a virtual-coupler check. Any exception thrown while reading or
                // assigning falls back to Maxi.
                switch (Mode)
                {
                    case ERfFieldMode.Config:
                        IPhysicalParameter rfFieldValuePPM = contactlessConfigInterface.GetPhysicalParameter(EPhysicalParameter.RfFieldStrengthPPM);
                        if (rfFieldValuePPM != null)
                        {
                            if (rfFieldValuePPM.Unit.ActiveUnit == "%")
                            {
                                _rfField.ParameterValue = rfFieldValuePPM.ActualValue;
                            }
                            else
                            {
                                _rfField.ParameterValue = rfFieldValuePPM.ActualValue / 10;
                            }
                        }
                        else
                        {
                            _rfField.ParameterValue = _rfField.Maxi;
                        }
                        break;

                    case ERfFieldMode.Percent:
                        _rfField.ParameterValue = _rfFieldValue;
                        break;

                    case ERfFieldMode.Perthousand:
                        // Integer division: 555 ‰ gives 55.
                        _rfField.ParameterValue = _rfFieldValue / 10;
                        break;
                }
            }
            catch (Exception)
            {
                _rfField.ParameterValue = _rfField.Maxi;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Mode is assigned last, and the new instance has no property fields yet, so
            // ChangeFields does not reset the copied RfFieldValue. The field state is then copied
            // with RfField.Copy.
            var retValue = new CSeqCl_PowerOn { RfFieldValue = RfFieldValue, Tempo = Tempo, Mode = Mode };
            retValue.RfField.Copy(RfField);
            return retValue;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base setup runs first, then the action is refreshed from the current mode before
            // it is sent.
            base.ExecuteNative(coupler, args, parent);
            UpdateRfField();
         
            if (!ExecuteNativeCommand(_rfField, coupler, args, parent))
            {
                Result.Failed = true;
            }

            // The delay runs even if the RF field command failed, and either failure marks the
            // result as failed. Duration is Tempo times 1000, so the default 20 gives 20000.
            if (Tempo > 0)
            {
                var delay = new CClDelay { Duration = Tempo * 1000 };
                if (!ExecuteNativeCommand(delay, coupler, args, parent))
                {
                    Result.Failed = true;
                }
            }
        }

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
        /// Same ranges as GetProperties, but this returns 0 without a contactless coupler. As a
        /// side effect it clamps RfFieldValue.
        /// </summary>
        private int GetMaximum()
        {
            var contactlessCoupler = CScriptPlugin.Coupler as CouplerContactless;
            if (contactlessCoupler == null)
            {
                return 0;
            }

            int max;
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    max = contactlessCoupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported;
                    break;

                case ERfFieldMode.Perthousand:
                    max = contactlessCoupler.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported * 10;
                    break;

                case ERfFieldMode.Mv:
                    max = contactlessCoupler.RfGenerationFeatureSupported.MaximumRfFieldValueMvSupported;
                    break;

                default:
                    max = 100;
                    break;
            }

            // ChangeFields relies on this clamp. For example, a 10000 mV default is reduced to a
            // coupler maximum of 5000.
            if (RfFieldValue > max)
            {
                RfFieldValue = max;
            }
            
            return max;
        }

        /// <summary>
        /// These labels double as dictionary keys in the mode combo, so they must stay distinct. An
        /// undefined mode throws.
        /// </summary>
        private string GetLabelFromEnum(ERfFieldMode mode)
        {
            ERfFieldMode enumValue = mode;
            switch (enumValue)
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
        /// Keeps the already built property fields in step with a new mode and loads that mode's
        /// default value, held to the mode's maximum: 0 for Config, 10000 mV, 100 %, otherwise
        /// 1000 ‰.
        /// </summary>
        private void ChangeFields()
        {
            if (_modeField != null)
            {
                _modeField.Description = SetModeDescription();
            }

            // The field exists only after GetProperties has run. On a fresh or cloned instance a
            // mode change therefore leaves RfFieldValue unchanged.
            if (_valueField != null)
            {
                _valueField.Unit = GetUnit();
                _valueField.Enable = Mode != ERfFieldMode.Config;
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
                _valueField.MaxValue = GetMaximum();
                _valueField.UpdateValue();
            }
        }

        /// <summary>
        /// Help text shown for the mode combo. Config, and any unlisted mode, gets the
        /// default-value text.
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
    }
}
