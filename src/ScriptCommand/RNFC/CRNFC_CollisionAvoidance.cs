using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Config;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RNFC
{
    /// <summary>
    /// Describes the CRNFC_CollisionAvoidance command.
    /// </summary>
    public class CRNFC_CollisionAvoidance : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Modes availables in the combobox of GetProperties.
        /// </summary>
        public enum ERfFieldMode
        {
            /// <summary/>
            Config,

            /// <summary/>
            Percent,

            /// <summary/>
            Perthousand
        }

        /// <summary>
        /// Define the arborescence : tree.
        /// </summary>
        private readonly string[] m_arborescence =
        {
            "NFC", "Collision Avoidance"
        };


        /// <summary>
        /// Define the field in wich user will choose the type of fied field
        /// </summary>
        private ComboBoxPropertyField _modeField;


        /// <summary>
        /// Define the mode selected by the user
        /// </summary>
        private ERfFieldMode _mode;


        /// <summary>
        /// Define the field in wich user will choose the value of fied field
        /// </summary>
        private NumericUpDownField _valueField;

        /// <summary>
        /// Define the RF field value entered by the user.
        /// </summary>
        private int _rfFieldValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CRNFC_CollisionAvoidance"/> class.
        /// </summary>
        public CRNFC_CollisionAvoidance()
        {
            // The Mode setter runs only on a change. The field references are still null at this
            // point, so ChangeFields only updates the description and the value.
            Mode = ERfFieldMode.Config;
        }

        /// <summary>
        /// Gets the type of command.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        /// <summary>
        /// Gets the default name of the command. Is written in the design panel.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "Collision Avoidance"; }
        }

        /// <summary>
        /// Gets defining string for in parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                switch (Mode)
                {
                    case ERfFieldMode.Percent:
                        {
                            return "RF Field applied = " + RfFieldValue + " %";
                        }
                    case ERfFieldMode.Perthousand:
                        {
                            return "RF Field applied = " + RfFieldValue + " ‰";
                        }
                    default:
                        {
                            return "RF Field applied = Default value";
                        }
                }
            }
        }

        /// <summary>
        /// Gets defining string for out parameter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets or sets the mode entered by the user
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public ERfFieldMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    // ChangeFields overwrites RfFieldValue with the default for the mode. A value
                    // set before Mode is therefore lost, which is why CloneWithSameArgs and
                    // deserialization order matter.
                    ChangeFields();

                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value entered by the user
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public int RfFieldValue
        {
            get { return _rfFieldValue; }
            set
            {
                if (_rfFieldValue != value)
                {
                    _rfFieldValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Tells if the current coupler is contactless and supports the active mode.
        /// </summary>
        /// <param name="coupler">The current coupler.</param>
        /// <returns>True if the coupler supports the active mode, else false.</returns>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;

            bool canActive = false;

            // Only contactless couplers that report active mode expose this command. Any other
            // coupler type returns false.
            CouplerContactless contactlessCoupler = coupler as CouplerContactless;

            if (contactlessCoupler != null)
            {
                canActive = contactlessCoupler.ActiveModeAvailable;
            }

            return canActive;
        }

        /// <summary>
        /// Gets the text that must be displayed in tool tip.
        /// </summary>
        public override string ToolTipText
        {
            get { return "Perform the RF Collision Avoidance"; }
        }

        /// <summary>
        /// Gets the text that is displayed in the descriptions field.
        /// </summary>
        public override string DescriptionText
        {
            get { return "Perform the RF collision avoidance in order to switch the RF field on in the NFC Initiator Active Mode configuration."; }
        }

        /// <summary/>
        public override string[] Arborescence
        {
            get { return m_arborescence; }
        }

        /// <summary>
        /// Clone the curent command with the same args.
        /// </summary>
        /// <returns>A clone of the current Command with the same properties.</returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // Mode is assigned before RfFieldValue because the Mode setter resets the value. The
            // later assignment restores the copied value.
            return new CRNFC_CollisionAvoidance
                       {
                           Name = Name,
                           ExpectedReturnCode = ExpectedReturnCode,
                           Mode = Mode,
                           RfFieldValue = RfFieldValue
                       };
        }

        /// <summary>
        /// Returns the list of the parameters.
        /// </summary>
        /// <returns>a IEnumerable describing the fields parameters.</returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> dynamicControlList = new List<PropertyField>();

            // With no contactless coupler selected, no fields are offered at all.
            CouplerContactless couplerContactless = CScriptPlugin.Coupler as CouplerContactless;
            if (couplerContactless == null)
            {
                return dynamicControlList;
            }

            // Mode selection combobox
            // Dictionary for combo box - Content : [Label displayed in combo box, Enum entry]
            Dictionary<string, object> stringObjMappingComboBox = new Dictionary<string, object>
                                                                      {
                                                                          {GetLabelFromEnum(ERfFieldMode.Config), ERfFieldMode.Config}
                                                                      };

            // Only one scaled mode is offered, per mille when the coupler supports it and percent
            // otherwise, next to Config.
            if (couplerContactless.RfGenerationFeatureSupported.CollisionAvoidancePerThousandSupported)
            {
                stringObjMappingComboBox.Add(GetLabelFromEnum(ERfFieldMode.Perthousand), ERfFieldMode.Perthousand);
            }
            else
            {
                stringObjMappingComboBox.Add(GetLabelFromEnum(ERfFieldMode.Percent), ERfFieldMode.Percent);
            }

            _modeField = new ComboBoxPropertyField("RF Field Power mode", "",
                                                          PropertyHelper<CRNFC_CollisionAvoidance>.GetProperty(t => t.Mode),
                                                          this)
                             {
                                 PossibleValues = stringObjMappingComboBox,
                                 DefaultValue = GetLabelFromEnum(Mode)
                             };
            dynamicControlList.Add(_modeField);

            int maximum;
            string unit;
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    {
                        maximum = couplerContactless.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported;
                        unit = "%";
                        break;
                    }

                case ERfFieldMode.Perthousand:
                    {
                        // The per-mille range is the percent maximum times 10. For example, a
                        // maximum of 120 % gives 1200 ‰.
                        maximum = couplerContactless.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported *
                                  10;
                        unit = "‰";
                        break;
                    }
                default:
                    {
                        // In Config mode the value field is disabled, so this range only bounds
                        // the display.
                        maximum = 100;
                        unit = "";
                        break;
                    }
            }

            // A stored value is clamped to the maximum of the current coupler. This setter raises
            // a UI description change.
            if (RfFieldValue > maximum)
            {
                RfFieldValue = maximum;
            }

            _valueField = new NumericUpDownField("RF Field value", "Select the RF Field value to apply.",
                                                 PropertyHelper<CRNFC_CollisionAvoidance>.GetProperty(t => t.RfFieldValue), FieldType.NumericUpDown,
                                                 0, maximum, this)
                              {
                                  Enable = Mode != ERfFieldMode.Config,
                                  Unit = unit
                              };
            dynamicControlList.Add(_valueField);

            return dynamicControlList;
        }

        /// <summary>
        /// Executes the current command.
        /// </summary>
        /// <param name="coupler">The coupler.</param>
        /// <param name="args">The script command arguments.</param>
        /// <param name="parent">The command parent.</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            IRNfc rf = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.RNfc);
            int rfValue = RfFieldValue;
            // The NFC mode parameter may be missing. In that case itfState stays 0 and
            // AdjustRxChannel is skipped.
            IConfigInterface configInt = coupler.GetConfigInterface(EConfigInterface.CONFIG_ID_FU);
            IPhysicalParameter parameter = configInt.GetPhysicalParameter(EPhysicalParameter.PHYSICAL_PARAM_NFC_MODE);
            int itfState = 0;

            if (parameter != null)
            {
                // This reads the parameter a second time instead of using `parameter`.
                itfState = configInt.GetPhysicalParameter(EPhysicalParameter.PHYSICAL_PARAM_NFC_MODE).ActualValue;
            }

            switch (Mode)
            {
                case ERfFieldMode.Config:
                    {
                        // Config mode ignores RfFieldValue and sends the RF power configured on
                        // the coupler. The unit follows the coupler's per-mille support for the
                        // configured power.
                        rfValue = configInt.GetPhysicalParameter(EPhysicalParameter.PHYSICAL_PARAM_RF_POWER).ActualValue;

                        if (((CouplerContactless)coupler).RfGenerationFeatureSupported.ConfigRfFieldPowerPerThousandSupported)
                        {
                            rf.PerformRfCollisionAvoidance((int)RfFieldPowerMode.PerThousand, rfValue);
                        }
                        else
                        {
                            rf.PerformRfCollisionAvoidance((int)RfFieldPowerMode.Percent, rfValue);
                        }

                        break;
                    }
                case ERfFieldMode.Percent:
                    {
                        rf.PerformRfCollisionAvoidance((int)RfFieldPowerMode.Percent, RfFieldValue);
                        break;
                    }
                case ERfFieldMode.Perthousand:
                    {
                        rf.PerformRfCollisionAvoidance((int)RfFieldPowerMode.PerThousand, RfFieldValue);
                        break;
                    }
            }

            // The RX channel is adjusted only in active NFC mode with a non-zero field. In Config
            // mode the check uses the configured power, not RfFieldValue.
            if (parameter != null && itfState == (int)NfcMode.Active && rfValue != 0)
            {
                ((IR14443)rf).AdjustRxChannel();
            }
        }

        /// <summary>
        /// Get the unit of the selected mode
        /// </summary>
        /// <returns>The unit</returns>
        private string GetUnit()
        {
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    {
                        return "%";
                    }
                case ERfFieldMode.Perthousand:
                    {
                        return "‰";
                    }
                default:
                    {
                        return "";
                    }
            }
        }

        /// <summary>
        /// Get the maximum value supported for each mode
        /// </summary>
        /// <returns>The configured maximum value</returns>
        private int GetMaximum()
        {
            // Without a contactless coupler the maximum is 0. ChangeFields then sets it as
            // MaxValue even though it assigns a default value afterwards.
            CouplerContactless couplerContactless = CScriptPlugin.Coupler as CouplerContactless;
            if (couplerContactless == null)
            {
                return 0;
            }

            int maximum;

            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    {
                        maximum = couplerContactless.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported;
                        break;
                    }

                case ERfFieldMode.Perthousand:
                    {
                        maximum = couplerContactless.RfGenerationFeatureSupported.MaximumRfFieldValuePercentSupported *
                                  10;
                        break;
                    }
                default:
                    {
                        maximum = 100;
                        break;
                    }
            }

            // Clamping here changes RfFieldValue, which raises a UI description change.
            if (RfFieldValue > maximum)
            {
                RfFieldValue = maximum;
            }

            return maximum;
        }

        /// <summary>
        /// Get the string to set in the combobox according to the mode in the parameter
        /// </summary>
        /// <param name="mode">The mode we need to convert into string</param>
        /// <returns>the string corresponding to the mode </returns>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        private string GetLabelFromEnum(ERfFieldMode mode)
        {
            switch (mode)
            {
                case ERfFieldMode.Config:
                    {
                        return "Default value";
                    }
                case ERfFieldMode.Percent:
                    {
                        return "% of max field strength";
                    }
                case ERfFieldMode.Perthousand:
                    {
                        return "‰ of max field strength";
                    }
                default:
                    {
                        // This is reached only by an undefined cast value, since all declared
                        // modes are handled.
                        throw new ArgumentOutOfRangeException("mode");
                    }
            }
        }

        /// <summary>
        /// Change the unit and value description and value displayed according to the selection of the combobox
        /// </summary>
        private void ChangeFields()
        {
            if (_modeField != null)
            {
                _modeField.Description = SetModeDescription();
            }

            if (_valueField != null)
            {
                // MaxValue is set after the value is reset below, which holds the value to it.
                // UpdateValue then pushes the new value into the control.
                _valueField.Unit = GetUnit();
                _valueField.Enable = Mode != ERfFieldMode.Config;

                switch (Mode)
                {
                    case ERfFieldMode.Config:
                        {
                            // The defaults are 0 for Config, 100 for Percent and 1000 for per
                            // mille, which means full strength in the scaled modes.
                            RfFieldValue = 0;
                            break;
                        }
                    case ERfFieldMode.Percent:
                        {
                            RfFieldValue = 100;
                            break;
                        }
                    default:
                        {
                            RfFieldValue = 1000;
                            break;
                        }
                }
                _valueField.MaxValue = GetMaximum();
                _valueField.UpdateValue();
            }
        }

        /// <summary>
        /// Get the string to write in mode field according to the mode selected
        /// </summary>
        /// <returns>the string corresponding to the mode </returns>
        private string SetModeDescription()
        {
            switch (Mode)
            {
                case ERfFieldMode.Percent:
                    {
                        return "This mode will apply a percentage of the maximum field strength that the lower tester can deliver.";
                    }
                case ERfFieldMode.Perthousand:
                    {
                        return "This mode will apply a percentage expressed in ‰ of the maximum field strength that the lower tester can deliver.";
                    }
                default:
                    {
                        return "This mode will apply the default RF Field value configured int the Config panel of MPManager";
                    }
            }
        }
    }
}
