/*
 * Drives one of the three contactless trigger-out connectors from a script. The chosen output,
 * trigger configuration, forced logic level and delay after Tx are XML-serialized properties, and
 * each change raises the user-interface description event. GetProperties builds the GUI fields and
 * keeps three of them so that UpdateControls can enable the force field or the delay field to
 * match the selected configuration. UpdateControls has no effect until GetProperties has run.
 * ExecuteNative reduces the settings to a data code plus one integer and writes them through the
 * coupler's MISC protocol interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.Miscellaneous
{
    /// <summary>
    /// CClTriggerOut command is part of Miscellaneous list.
    /// </summary>
    public class CClTriggerOut : CAbstractCommand, IScriptCommand
    {
        private readonly string[] _arborescence = { "Miscellaneous", "Trigger Out" };
        /// <summary>
        /// A new command starts on the force configuration on output 1, and with _trigForce false
        /// its InParameter reads "... - Logic 0".
        /// </summary>
        private CClTriggerConfig _triggerConfig = CContactLessEFactory.TRIG_FORCE;
        private CClTriggerOutId _triggerId = CContactLessEFactory.TRIGGER_OUT_1;
        private int _trigDelayAfterTx;
        private bool _trigForce;
        /// <summary>
        /// These three field references stay null until GetProperties runs; UpdateControls checks
        /// for that before toggling them.
        /// </summary>
        private RadioButtonPropertyField _triForceField;
        private NumericUpDownField _delayAfterTxField;
        private ComboBoxPropertyField _configurationField;

        /// <summary>
        /// Gets and sets the TriggerConfig property
        /// </summary>
        [XmlElement()]
        public CClTriggerConfig TriggerConfig
        {
            get
            {
                return _triggerConfig;
            }
            set
            {
                // Returning early when nothing changed avoids refreshing the controls and raising
                // the description event for a no-op assignment.
                if (_triggerConfig == value)
                {
                    return;
                }
                _triggerConfig = value;

                // Enables whichever of the force and delay fields applies to the new
                // configuration. It is a no-op while the fields do not exist yet, for example
                // while a clone's initializer runs.
                UpdateControls();

                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets and sets the TrigForce property
        /// </summary>
        [XmlElement()]
        public bool TrigForce
        {
            get
            {
                return _trigForce;
            }
            set
            {
                if (_trigForce != value)
                {
                    _trigForce = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the trigger delay after Tx property
        /// </summary>
        [XmlElement()]
        public int TrigDelayAfterTx
        {
            get
            {
                return _trigDelayAfterTx;
            }
            set
            {
                if (_trigDelayAfterTx != value)
                {
                    _trigDelayAfterTx = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the TriggerId property
        /// </summary>
        [XmlElement()]
        public CClTriggerOutId TriggerId
        {
            get
            {
                return _triggerId;
            }
            set
            {
                if (_triggerId == value)
                {
                    return;
                }
                _triggerId = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "Trigger Out"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Builds the summary shown for the command, for example "<id> - <label> - Delay:
                // 250 ns" when the delay configuration is selected with 250. Other configurations
                // get only the id and label.
                var sb = new StringBuilder();
                // The id is appended through its ToString, not its Label.
                sb.Append(_triggerId);
                sb.Append(" - ");
                sb.Append(_triggerConfig.Label);
                if (_triggerConfig.TriggerConfig == CClTriggerConfig.EClTriggerConfig.FORCE)
                {
                    sb.Append(" - ");
                    sb.Append(_trigForce ? "Logic 1" : "Logic 0");
                }
                else if (_triggerConfig.TriggerConfig == CClTriggerConfig.EClTriggerConfig.DELAY_AFTER_TX)
                {
                    sb.Append(" - Delay: ");
                    sb.Append(_trigDelayAfterTx);
                    sb.Append(" ns");
                }
                return sb.ToString();
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Trigger Out command is not available on ACL1 and MP007 coupler
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }
            // The name check uses the plugin's static coupler, not the argument, so both must be
            // set for the command to be offered.
            if (CScriptPlugin.Coupler == null || CScriptPlugin.Coupler.Name == "ACL1" || CScriptPlugin.Coupler.Name == "MP007")
            {
                return false;
            }
            var interfaceMisc = coupler.GetProtocolInterface(EProtocolInterface.MISC) as IRMisc;
            // The command is only listed when the MISC interface is an IRMisc that exposes a
            // trigger-out list, which ExecuteNative's cast depends on.
            return interfaceMisc != null && interfaceMisc.ListClTriggerOut != null;
        }

        public override string ToolTipText
        {
            get { return "Launch a Trigger Out"; }
        }

        /// <summary>
        /// Gets the description for this script command.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public override string DescriptionText
        {
            get
            {
                return "Used to switch logic signals to a trigger out SMB connector located at the front of the tool.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Gets all the property field required by the GUI to fully describe this script command
        /// </summary>
        /// <returns>
        /// A list containing all the property fields
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var fields = new List<PropertyField>();
            // The three outputs are a fixed list, whatever the coupler reports.
            List<CClTriggerOutId> idList = new List<CClTriggerOutId>{ CContactLessEFactory.TRIGGER_OUT_1,
                                                                             CContactLessEFactory.TRIGGER_OUT_2,
                                                                             CContactLessEFactory.TRIGGER_OUT_3 };

            var triggerOutId = new RadioButtonPropertyField("Trigger Out ID",
                                            "Select which SMB connector your want to use for triggering out",
                                            PropertyHelper<CClTriggerOut>.GetProperty(t => t.TriggerId),
                                            true,
                                            this,
                                            EStackPanelOrientation.Vertical)
            {
                ValueMapping = idList.ToDictionary(t => t.Label, t => (object)t)
            };

            // GetProperties needs the plugin coupler to be a CouplerContactless, because the
            // configuration list comes from its trigger features; any other coupler type throws
            // here.
            var coupler = CScriptPlugin.Coupler as CouplerContactless;
            if (coupler == null)
            {
                throw new NullReferenceException("Coupler in CScriptPlugin is null");
            }
            List<CClTriggerConfig> configList = coupler.ContactlessTriggersFeatureSupported.TriggersAvailable;
            // The combo maps each label to its config object. ToDictionary throws if two supported
            // triggers share a label.
            _configurationField = new ComboBoxPropertyField("Configuration",
                                TriggerConfig.GetDescription(),
                                PropertyHelper<CClTriggerOut>.GetProperty(t => t.TriggerConfig),
                                this)
            {
                PossibleValues = configList.ToDictionary(t => t.Label, t => (object)t),
                DefaultValue = TriggerConfig.Label
            };

            // The radio buttons show "LOW" and "HIGH", which map to TrigForce false and true.
            var logicList = new List<string> { EPinState.LOW.ToString(), EPinState.HIGH.ToString() };
            _triForceField = new RadioButtonPropertyField("Logic Signal",
                                            "Used to force either a logic 0 or a logic 1.",
                                            PropertyHelper<CClTriggerOut>.GetProperty(t => t.TrigForce),
                                            true,
                                            this,
                                            EStackPanelOrientation.Vertical)
            {
                ValueMapping = logicList.ToDictionary(t => t, t => t == EPinState.LOW.ToString() ? (object)false : true)
            };

            // Accepts 0 to int.MaxValue nanoseconds. The value is only sent when the
            // delay-after-Tx configuration is selected.
            _delayAfterTxField = new NumericUpDownField("Delay After Tx",
                "After the transmission of a frame, the trigger out will be set to a logic 0 then set to a logic 1 after this delay value expressed in ns (starting at the last rising edge of the modulation coming from the PCD)",
                PropertyHelper<CClTriggerOut>.GetProperty(t => t.TrigDelayAfterTx),
                FieldType.NumericUpDown,
                0,
                int.MaxValue,
                this)
            {
                Unit = "ns"
            };

            // The fields are added in display order: output, configuration, logic level, delay.
            fields.Add(triggerOutId);
            fields.Add(_configurationField);
            fields.Add(_triForceField);
            fields.Add(_delayAfterTxField);

            return fields;
        }

        /// <summary>
        /// Update UI controls according to the new value
        /// </summary>
        private void UpdateControls()
        {
            // All three fields must exist, which is only the case after GetProperties has been
            // called on this instance.
            if (_delayAfterTxField == null || _triForceField == null || _configurationField == null)
            {
                return;
            }
            // Compares against the factory instances, so only the force and delay-after-Tx
            // configurations enable an input.
            if (TriggerConfig.Equals(CContactLessEFactory.TRIG_FORCE))
            {
                _delayAfterTxField.Enable = false;
                _triForceField.Enable = true;
            }
            else if (TriggerConfig.Equals(CContactLessEFactory.TRIG_DELAY_AFTER_TX))
            {
                _delayAfterTxField.Enable = true;
                _triForceField.Enable = false;
            }
            else
            {
                // Every other configuration takes no user value, so both inputs are disabled;
                // ExecuteNative then sends 0.
                _delayAfterTxField.Enable = false;
                _triForceField.Enable = false;
            }
            // The combo's help text follows the selected configuration, as it did when the field
            // was created.
            _configurationField.Description = TriggerConfig.GetDescription();
        }

        /// <summary>
        /// Clone this instance into a new script command with the same properties.
        /// </summary>
        /// <returns>
        /// The cloned script command.
        /// </returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            // The initializer runs the property setters, so TriggerConfig's setter calls
            // UpdateControls on the clone, which does nothing because the clone has no fields yet.
            var cmd = new CClTriggerOut { Name = Name, 
                                          ExpectedReturnCode = ExpectedReturnCode, 
                                          TriggerConfig = _triggerConfig, 
                                          TriggerId = _triggerId, 
                                          TrigForce = _trigForce, 
                                          TrigDelayAfterTx = _trigDelayAfterTx };
            return cmd;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Stays 0 for any configuration other than delay after Tx or force.
            int value = 0;
            if (_triggerConfig.TriggerConfig == CClTriggerConfig.EClTriggerConfig.DELAY_AFTER_TX)
            {
                // The delay is passed unchanged, so a delay of 250 sends 250.
                value = TrigDelayAfterTx;
            }
            else if(_triggerConfig.TriggerConfig == CClTriggerConfig.EClTriggerConfig.FORCE)
            {
                // Convert.ToInt32 maps true to 1 and false to 0, so a forced logic 1 sends 1.
                value = Convert.ToInt32(TrigForce);
            }

            // A direct cast, so it throws if the MISC interface is not an IRMisc.
            var iRMisc = (IRMisc)coupler.GetProtocolInterface(EProtocolInterface.MISC);
            // The output is matched by equality with the factory ids, and each output has its own
            // write method.
            if (_triggerId.Equals(CContactLessEFactory.TRIGGER_OUT_1))
            {
                iRMisc.WriteOutput1Contactless(_triggerConfig.DataCode, value);
            }
            else if (_triggerId.Equals(CContactLessEFactory.TRIGGER_OUT_2))
            {
                iRMisc.WriteOutput2Contactless(_triggerConfig.DataCode, value);
            }
            else
            {
                iRMisc.WriteOutput3Contactless(_triggerConfig.DataCode, value);
            }
        }
    }
}
