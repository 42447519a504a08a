/*
 * Builds a script command that drives a contactless simulator trigger output, wrapping one
 * CClTriggerOut that holds the output number, a configuration and a forced logic value.
 * GetProperties creates the three editor fields and keeps the configuration and logic-signal
 * fields in members. When TriggerConfig later changes, UpdateControls uses them to enable or
 * disable the logic field and refresh the configuration description. The InParameter summary, XML
 * loading and cloning all read or write the same wrapped action. ExecuteNative sends that action
 * after the base step and marks the result failed when sending returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanraRa.BusinessObjects;
using LanraRa.Enums;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Simulator.Contactless.Action;

namespace LanraRa.ScriptCommand.Simulator.Contactless
{
    public class CSimCl_TriggerOut : CSimCl_CommandBase, IScriptSimulator
    {
        private readonly CClTriggerOut _triggerOut;
        /// <summary>
        /// Set only by GetProperties, so it is null until the editor has requested the fields;
        /// UpdateControls checks for that.
        /// </summary>
        private ComboBoxPropertyField _configurationField;
        private RadioButtonPropertyField _triForceField;
        private NumericUpDownField _delayAfterTxField;
        private readonly string[] _arborescence = new[] {"Card Emulation Sequencer", "Add (Configure)", "Add Common", "Trigger out"};

        public CSimCl_TriggerOut()
        {
            if (CScriptPlugin.Coupler != null)
                _triggerOut = new CClTriggerOut(CScriptPlugin.Coupler);
            else
                _triggerOut = new CClTriggerOut();

            _triggerOut.PropertyChanged += parameter_PropertyChanged;
        }

        [System.Xml.Serialization.XmlElementAttribute()]
        public CClTriggerOut TriggerOut
        {
            get { return _triggerOut; }
            set
            {
                // Copies all three values into the existing action instead of replacing it, which
                // keeps the PropertyChanged subscription.
                if (_triggerOut != null && value != null)
                {
                    _triggerOut.TriggerOut = value.TriggerOut;
                    _triggerOut.TriggerValue = value.TriggerValue;
                    _triggerOut.TriggerConfig = value.TriggerConfig;

                    // This overrides the assignment just above. For example, an incoming OFF
                    // leaves TriggerConfig at ON, while TriggerOut and TriggerValue are still
                    // copied as given.
                    if (value.TriggerConfig == CClTriggerOut.ETriggerCeConfig.OFF)
                        _triggerOut.TriggerConfig = CClTriggerOut.ETriggerCeConfig.ON;
                }
            }
        }

        /// <summary>
        /// The configuration is already serialized inside TriggerOut, so it is ignored here; this
        /// property is what the Configuration combo box binds to.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CClTriggerOut.ETriggerCeConfig TriggerConfig
        {
            get { return _triggerOut.TriggerConfig; }
            set
            {
                // Equal values return early, so the field refresh and the description event fire
                // only on a real change.
                if (_triggerOut.TriggerConfig != value)
                {
                    _triggerOut.TriggerConfig = value;

                    UpdateControls();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [System.Xml.Serialization.XmlElement]
        public bool TrigForce
        {
            // Any nonzero TriggerValue reads as true. Writing stores 1 for true and 0 for false.
            get { return _triggerOut.TriggerValue != 0; }
            set
            {
                _triggerOut.TriggerValue = value ? 1 : 0;
                // The description-changed event is raised on every write, even when the value is
                // unchanged.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName => NAME_TAB + "Trigger Out";

        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(TriggerOut.TriggerOut.Name());
                sb.Append(" - ");
                sb.Append(TriggerConfig.Name());

                // The logic level is appended only for ON, giving output name - configuration name
                // - Logic 1 or Logic 0. Any other configuration stops after its name.
                if (TriggerConfig == CClTriggerOut.ETriggerCeConfig.ON)
                {
                    sb.Append(" - ");
                    sb.Append(TrigForce ? "Logic 1" : "Logic 0");
                }

                return sb.ToString();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both lists are fetched for CScriptPlugin.Coupler, so the choices offered depend on
            // the current coupler.
            List<CClTriggerOut.ETriggerOut> triggerList = TriggerOut.GetTriggerList(CScriptPlugin.Coupler);
            List<CClTriggerOut.ETriggerCeConfig> triggerConfigList = TriggerOut.GetTriggerConfigs(CScriptPlugin.Coupler);

            List<PropertyField> result = new List<PropertyField>()
                {
                    new ComboBoxPropertyField("Trigger Out", "Gives the trigger out number: Trigger out 1, Trigger out 2 or Trigger out 3.",
                            PropertyHelper<CSimCl_TriggerOut>.GetProperty(t => t.TriggerOut.TriggerOut), this, TriggerOut)
                        {
                            PossibleValues = triggerList.ToDictionary(t => t.Name(), t => (object) t)
                        },
                };

            // The description starts as the current configuration's text and is replaced by
            // UpdateControls whenever the configuration changes.
            _configurationField = new ComboBoxPropertyField("Configuration", TriggerConfig.Description(),
                        PropertyHelper<CSimCl_TriggerOut>.GetProperty(t => t.TriggerConfig), this)
            {
                PossibleValues = triggerConfigList.ToDictionary(t => t.Name(), t => (object) t),
                DefaultValue = TriggerConfig.Name()
            };

            // The two radio labels are the OFF and ON state names, mapped to false and true so
            // they bind to the boolean TrigForce.
            var logiqueValue = new List<string>() { CClTriggerOut.ETriggerState.OFF.ToString(), CClTriggerOut.ETriggerState.ON.ToString() };

            // The field starts enabled only when the configuration is ON, which is the same rule
            // UpdateControls applies later.
            _triForceField = new RadioButtonPropertyField("Logic Signal", "Used to force either a logic 0 or a logic 1.",
                PropertyHelper<CSimCl_TriggerOut>.GetProperty(t => t.TrigForce), TriggerConfig == CClTriggerOut.ETriggerCeConfig.ON, this, EStackPanelOrientation.Vertical)
            {
                ValueMapping = logiqueValue.ToDictionary(t => t, t => t == CClTriggerOut.ETriggerState.OFF.ToString() ? (object)false : (object)true)
            };

            result.Add(_configurationField);
            result.Add(_triForceField);

            return result;
        }

        private void UpdateControls()
        {
            // Before GetProperties has run there are no fields to update, so the method returns
            // without touching anything, TriggerValue included.
            if (_triForceField == null)
                return;

            if (TriggerConfig.Equals(CClTriggerOut.ETriggerCeConfig.ON))
            {
                _triForceField.Enable = true;
            }
            else
            {
                // Leaving ON clears the forced value to 0, so switching back to ON starts at Logic
                // 0.
                TriggerOut.TriggerValue = 0;
                _triForceField.Enable = false;
            }

            if (_configurationField != null)
                _configurationField.Description = TriggerConfig.Description();
        }

        public override bool Exists(ICoupler coupler)
        {
            // A coupler whose Name is exactly "CL3" gets no Trigger Out command, whatever actions
            // it supports.
            if (coupler.Name.Equals("CL3"))
                return false;

            return Exists(coupler, MPSDK.Protocol.Simulator.ESimAction.Trigger_Out);
        }
        public override string ToolTipText => "Trigger Out";

        public override string DescriptionText =>
            "This command will set or reset the trigger out state. It may be used for triggering an oscilloscope.";

        public override string[] Arborescence => _arborescence;

        public override IScriptCommand CloneWithSameArgs()
        {
            CSimCl_TriggerOut clone = new CSimCl_TriggerOut();
            // Copy fills the clone's own action, which its constructor created and subscribed, so
            // the two commands do not share an instance.
            clone.TriggerOut.Copy(_triggerOut);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return from sending the action only flags Result.Failed after the base step
            // has already run.
            if (!ExecuteNative(_triggerOut, coupler, args, parent))
                Result.Failed = true;
        }
    }
}
