/*
 * Defines a sequencer script command that sets the clock duty cycle. The value is held in a
 * CParameterDutyCycle that is created lazily on first access. The property grid reads and writes
 * the number through ParameterValue, within bounds taken from that parameter's Mini and Maxi. The
 * display text and the clone are built from the same instance. At run time ExecuteNative hands the
 * parameter to ExecuteNativeCommand and marks the result as failed when that returns false.
 */
namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using LanraRa.Interfaces;
    using LanraRa.Resources.Collections;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.Protocol.Sequencer;

    public class CSeqDutyCycle : CSeqCommandBase, IScriptSequence
    {
        /// <summary>
        /// Stays null until the DutyCycle getter first runs. Other members read it through that
        /// getter, so they never see it uninitialised.
        /// </summary>
        private CParameterDutyCycle _dutyCycle;

        [XmlElement]
        public CParameterDutyCycle DutyCycle
        {
            get
            {
                if (_dutyCycle == null)
                {
                    // Uses the plugin's current coupler when one is available, so the parameter is
                    // built against that device; otherwise the parameterless constructor is used.
                    // The change handler is attached once, at creation.
                    _dutyCycle =
                        CScriptPlugin.Coupler != null
                            ? new CParameterDutyCycle(CScriptPlugin.Coupler)
                            : new CParameterDutyCycle();
                    _dutyCycle.PropertyChanged += parameter_PropertyChanged;
                }

                return _dutyCycle;
            }
            set
            {
                // Copies only the value into the existing instance instead of replacing it, so the
                // PropertyChanged subscription is kept. If the getter has not yet created the
                // field, the assignment has no effect.
                if (_dutyCycle != null && value != null)
                {
                    _dutyCycle.ParameterValue = value.ParameterValue;
                }
            }
        }

        public int ParameterValue
        {
            get
            {
                return DutyCycle.ParameterValue;
            }
            set
            {
                DutyCycle.ParameterValue = value;
                // Raised after the value is stored so the user-interface description can refresh.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Duty cycle";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A value of 50 gives "50 %".
                return string.Concat(DutyCycle.ParameterValue, " %");
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var pValue = new NumericUpDownField(
                "Duty Cycle",
                DescriptionText,
                PropertyHelper<CSeqDutyCycle>.GetProperty(t => t.ParameterValue),
                FieldType.NumericUpDown,
                DutyCycle.Mini,
                DutyCycle.Maxi,
                this)
            {
                Unit = CMeasureUnitValues.Percentage,
            };

            return new List<PropertyField>
            {
                pValue
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ParamDutyCycle);
        }

        public override string ToolTipText
        {
            get
            {
                return "Set Duty cycle (on pin C3)";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Duty cycle of the clock signal and can take any value between 30% and 70%.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSeqDutyCycle();
            ((CSeqActionBase)command.DutyCycle).Copy(DutyCycle);
            return command;
        }

        public override void ExecuteNative(
            ICoupler coupler,
            BusinessObjects.ScriptCommandArgs args,
            INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // base.ExecuteNative runs first. A false return from ExecuteNativeCommand marks Result
            // as failed; a true return leaves Result untouched.
            if (!ExecuteNativeCommand(DutyCycle, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        /// <summary>
        /// This is an instance initializer, so it is set before any constructor body even though it
        /// appears last. The getter returns this same array on every call.
        /// </summary>
        private readonly string[] _arborescence =
        {
            "Sequencer",
            "Add (Parameter)",
            "Duty cycle"
        };
    }
}
