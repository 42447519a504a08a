/*
 * Sequencer command that adds a trigger-out action to the open sequence; the user picks the
 * output, its configuration and a value whose meaning depends on that configuration. One
 * CClTriggerOut object holds the settings, the serialized properties and editor fields read and
 * write it, and its PropertyChanged event refreshes the description. GetProperties builds the
 * editor fields and keeps references to three of them, so UpdateControls can enable or disable
 * them whenever TriggerConfig changes. ExecuteNative appends the object's command to the sequence,
 * and GetAction renders the same settings as script text.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using MPSDK.MPCom.Enumeration;
using LanraRa.Enums;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.BusinessObjects;
using MPSDK;
using System.Text;

#endregion

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_TriggerOut : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Created once per command and never replaced, so the PropertyChanged subscription made in
        /// the constructor stays valid.
        /// </summary>
        private readonly CClTriggerOut _triggerOut;

        /// <summary>
        /// Kept after GetProperties so UpdateControls can toggle them; they stay null until
        /// GetProperties runs, and the delay field also stays null when the coupler offers no delay
        /// configuration.
        /// </summary>
        private RadioButtonPropertyField _triForceField;
        private NumericUpDownField _delayAfterTxField;
        private ComboBoxPropertyField _configurationField;
        private readonly string[] _arborescence = { "Reader Sequencer", "Add (Configure)", "Add Common", "Trigger Out" };

        public CSeqCl_TriggerOut()
        {
            //Create the protocol parameters

            if (CScriptPlugin.Coupler != null)
            {
                // With a connected coupler the protocol object is built for it; otherwise it is
                // built without one.
                _triggerOut = new CClTriggerOut(CScriptPlugin.Coupler);
            }
            else
            {
                _triggerOut = new CClTriggerOut();
            }

            _triggerOut.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement()]
        public CClTriggerOut TriggerOut
        {
            // Copies the three values into the existing object instead of replacing it, so
            // deserialization keeps the PropertyChanged handler attached; a null on either side
            // leaves the settings unchanged.
            set
            {
                if (_triggerOut != null && value != null)
                {
                    _triggerOut.TriggerOut = value.TriggerOut;
                    _triggerOut.TriggerConfig = value.TriggerConfig;
                    _triggerOut.TriggerValue = value.TriggerValue;
                }
            }

            get
            {
                return _triggerOut;
            }
        }

        [XmlIgnore]
        public CClTriggerOut.ETriggerConfig TriggerConfig
        {
            get
            {
                return _triggerOut.TriggerConfig;
            }

            // Re-enables the matching editor fields before announcing the new description.
            set
            {
                _triggerOut.TriggerConfig = value;
                UpdateControls();
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// TrigForce and TrigDelayAfterTx both map onto TriggerValue, so writing one overwrites the
        /// other; which one applies depends on TriggerConfig.
        /// </summary>
        [XmlElement()]
        public bool TrigForce
        {
            set
            {
                _triggerOut.TriggerValue = value ? 1 : 0;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }

            get
            {
                // Any nonzero value reads as true, so a stored delay of 250 shows as Logic 1.
                return (_triggerOut.TriggerValue == 0 ? false : true);
            }
        }

        [XmlElement()]
        public int TrigDelayAfterTx
        {
            set
            {
                // The description event fires only on an actual change; setting 500 twice raises
                // it once.
                if (_triggerOut.TriggerValue != value)
                {
                    _triggerOut.TriggerValue = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }

            get
            {
                return _triggerOut.TriggerValue;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Trigger Out"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            // Example: with the force-level configuration and TriggerValue 1, the text is the
            // output name, " - ", the configuration name and " - Logic 1". With the delay
            // configuration and 500, it ends in " - Delay: 500 ns". Any other configuration shows
            // only the output and the configuration.
            get
            {
                var stringBuilder = new StringBuilder();

                stringBuilder.Append(TriggerOut.TriggerOut.Name());
                stringBuilder.Append(" - ");
                stringBuilder.Append(TriggerConfig.Name());

                if (TriggerConfig == CClTriggerOut.ETriggerConfig.CLT_FORCE_LEVEL)
                {
                    stringBuilder.Append(" - ");
                    stringBuilder.Append(TrigForce ? "Logic 1" : "Logic 0");
                }
                else if (TriggerConfig == CClTriggerOut.ETriggerConfig.CLT_PULSE_DELAY_AFTER_TX)
                {
                    stringBuilder.Append(" - Delay: ");
                    stringBuilder.Append(TrigDelayAfterTx);
                    stringBuilder.Append(" ns");
                }

                return stringBuilder.ToString();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both lists come from the protocol object for the plugin's coupler; ToDictionary
            // throws if two entries share a display name.
            IList<CClTriggerOut.ETriggerOut> everyTriggers = TriggerOut.GetTriggerList(CScriptPlugin.Coupler);

            IList<CClTriggerOut.ETriggerConfig> everyTriggersConfig = TriggerOut.GetTriggerConfigs(CScriptPlugin.Coupler);

            var elementList = new List<PropertyField>
                                  {
                                      new ComboBoxPropertyField("Trigger Out", "Gives the trigger out number: Trigger out 1, Trigger out 2 or Trigger out 3.", PropertyHelper<CSeqCl_TriggerOut>.GetProperty(t => t.TriggerOut.TriggerOut), this, TriggerOut)
                                          {
                                              PossibleValues = everyTriggers.ToDictionary(t => t.Name(), t => t as object),
                                          },
                                  };

            // Stored so UpdateControls can swap in the description of a newly chosen
            // configuration.
            _configurationField = new ComboBoxPropertyField("Configuration", TriggerConfig.Description(), PropertyHelper<CSeqCl_TriggerOut>.GetProperty(t => t.TriggerConfig), this)
                                      {
                                          PossibleValues = everyTriggersConfig.ToDictionary(t => t.Name(), t => t as object),
                                          DefaultValue = TriggerConfig.Name(),
                                      };

            // The radio buttons show LOW and HIGH and map them to false and true, which TrigForce
            // turns into 0 and 1.
            IList<string> everyBool = new List<string> { EPinState.LOW.ToString(), EPinState.HIGH.ToString() };

            // Starts enabled only for the force-level configuration, matching what UpdateControls
            // sets later.
            _triForceField = new RadioButtonPropertyField("Logic Signal", "Used to force either a logic 0 or a logic 1.", PropertyHelper<CSeqCl_TriggerOut>.GetProperty(t => t.TrigForce), TriggerConfig == CClTriggerOut.ETriggerConfig.CLT_FORCE_LEVEL, this, EStackPanelOrientation.Vertical)
                                  {
                                      ValueMapping = everyBool.ToDictionary(t => t, t => t == EPinState.LOW.ToString() ? false as object : true as object),
                                  };

            elementList.Add(_configurationField);
            elementList.Add(_triForceField);

            // Offered only when the coupler lists the delay-after-transmit configuration; it
            // accepts 0 to int.MaxValue nanoseconds and starts enabled only when that
            // configuration is selected.
            if (everyTriggersConfig.Contains(CClTriggerOut.ETriggerConfig.CLT_PULSE_DELAY_AFTER_TX))
            {
                _delayAfterTxField = new NumericUpDownField("Delay After Tx", "After the transmission of a frame, the trigger out will be set to a logic 0 then set to a logic 1 after this delay value " + "expressed in ns (starting at the last rising edge of the modulation coming from the PCD)", PropertyHelper<CSeqCl_TriggerOut>.GetProperty(t => t.TrigDelayAfterTx), FieldType.NumericUpDown, 0, int.MaxValue, this)
                                        {
                                            Unit = "ns",
                                            Enable = TriggerConfig == CClTriggerOut.ETriggerConfig.CLT_PULSE_DELAY_AFTER_TX,
                                        };

                elementList.Add(_delayAfterTxField);
            }

            return elementList;
        }

        private void UpdateControls()
        {
            // Before GetProperties has run there are no fields to update.
            if (_triForceField == null)
            {
                return;
            }

            // Force level enables only the logic radio, delay-after-transmit enables only the
            // delay field, and any other configuration disables both.
            if (TriggerConfig.Equals(CClTriggerOut.ETriggerConfig.CLT_FORCE_LEVEL))
            {
                if (_delayAfterTxField != null)
                {
                    _delayAfterTxField.Enable = false;
                }

                _triForceField.Enable = true;
            }
            else if (TriggerConfig.Equals(CClTriggerOut.ETriggerConfig.CLT_PULSE_DELAY_AFTER_TX))
            {
                if (_delayAfterTxField != null)
                {
                    _delayAfterTxField.Enable = true;
                }

                _triForceField.Enable = false;
            }
            else
            {
                if (_delayAfterTxField != null)
                {
                    _delayAfterTxField.Enable = false;
                }

                _triForceField.Enable = false;
            }

            if (_configurationField != null)
            {
                _configurationField.Description = TriggerConfig.Description();
            }
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            // The safe reader disable triggerOut 1 & 2.
            if (coupler != null && coupler.Name.Equals("CL3"))
            {
                return false;
            }

            return Exists(coupler, ESeqAction.SEQ_CMD_OUTPUT_SET);
        }

        public override string ToolTipText
        {
            get { return "Trigger Out"; }
        }

        public override string DescriptionText
        {
            get { return "This command will set or reset one of the two triggers out. It may be used for triggering an oscilloscope."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var scriptCommandCloned = new CSeqCl_TriggerOut();
            // Copy fills the new instance's own protocol object rather than sharing this one, so
            // the clone keeps its own subscription.
            scriptCommandCloned.TriggerOut.Copy(_triggerOut);

            return scriptCommandCloned;
        }

        protected override string GetAction(string indentation, string variableName, MPSDK.Protocol.ISequenceAction action)
        {
            // Any other action type falls back to assigning its raw Command as a quoted string.
            CClTriggerOut protocolParametersClone = action as CClTriggerOut;
            if (protocolParametersClone == null)
            {
                return indentation + variableName + " = \"" + action.Command + "\"";
            }

            // Emits an import line, a line creating the object for coupler, and three assignments.
            // Example: with four spaces of indentation and variableName "a", the second line is "
            // a = CClTriggerOut(coupler)".
            var result = new StringBuilder();

            result.Append(indentation);
            result.AppendLine("from MPSDK.Protocol.Sequencer.Contactless.Action import CClTriggerOut");
            result.Append(indentation);
            result.Append(variableName);
            result.Append(" = ");
            result.AppendLine("CClTriggerOut(coupler)");

            result.Append(indentation);
            result.Append(variableName);
            result.Append(".");
            result.Append("TriggerOut");
            result.Append(" = ");
            result.Append("CClTriggerOut.ETriggerOut.");
            result.AppendLine(protocolParametersClone.TriggerOut.ToString());

            result.Append(indentation);
            result.Append(variableName);
            result.Append(".");
            result.Append("TriggerConfig");
            result.Append(" = ");
            result.Append("CClTriggerOut.ETriggerConfig.");
            result.AppendLine(protocolParametersClone.TriggerConfig.ToString());

            result.Append(indentation);
            result.Append(variableName);
            result.Append(".");
            result.Append("TriggerValue");
            result.Append(" = ");
            // The invariant culture keeps the number's text independent of the machine's regional
            // settings.
            result.AppendLine(protocolParametersClone.TriggerValue.ToString(CultureInfo.InvariantCulture));

            return result.ToString();
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A false return marks the command as failed; the error text is already in Result.
            if (!ExecuteNativeCommand(_triggerOut, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
