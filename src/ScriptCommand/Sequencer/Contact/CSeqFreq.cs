/*
 * Defines a sequencer script command that sets the clock frequency, following the same pattern as
 * the duty-cycle command. A CParameterFrequency is created lazily, built against the plugin's
 * coupler when one exists, and subscribed to the base change handler. ParameterValue is the
 * editable integer, bounded in the grid by the parameter's Mini and Maxi and shown with a hertz
 * unit. ExecuteNative passes the parameter to ExecuteNativeCommand and flags failure on a false
 * return.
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

    public class CSeqFreq : CSeqCommandBase, IScriptSequence
    {
        /// <summary>
        /// Stays null until the Freq getter first runs. Other members read it through that getter.
        /// </summary>
        private CParameterFrequency _freq;

        [XmlElement]
        public CParameterFrequency Freq
        {
            get
            {
                if (_freq == null)
                {
                    // Built only once. Because the null check skips this branch afterwards, a
                    // later change of coupler does not rebuild it.
                    _freq = CScriptPlugin.Coupler != null 
                                ? new CParameterFrequency(CScriptPlugin.Coupler) 
                                : new CParameterFrequency();
                    _freq.PropertyChanged += parameter_PropertyChanged;
                }

                return _freq;
            }
            set
            {
                // Only the value is transferred into the existing parameter. If the getter has not
                // run yet, the assignment is dropped.
                if (_freq != null && value != null)
                {
                    _freq.ParameterValue = value.ParameterValue;
                }
            }
        }

        public int ParameterValue
        {
            get
            {
                return Freq.ParameterValue;
            }
            set
            {
                Freq.ParameterValue = value;
                // Raised after the value is stored so the shown description can refresh.
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Frequency";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A value of 4000000 gives "4000000 Hz".
                return string.Concat(Freq.ParameterValue, " Hz");
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Bound to ParameterValue, so edits go through its setter and raise the description
            // change.
            var frequency = new NumericUpDownField(
                "Frequency",
                DescriptionText,
                 PropertyHelper<CSeqFreq>.GetProperty(t => t.ParameterValue),
                FieldType.NumericUpDown,
                Freq.Mini,
                Freq.Maxi,
                this)
            {
                Unit = CMeasureUnitValues.Hertz
            };

            return new List<PropertyField>
            {
                frequency
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ParamFreq);
        }

        [XmlIgnore]
        public override string ToolTipText
        {
            get
            {
                return "Set frequency (on pin C3)";
            }
        }

        [XmlIgnore]
        public override string DescriptionText
        {
            get
            {
                return "The value defined for the frequency is applied. If C3 is already switched on, the clock will take this new value.";
            }
        }

        [XmlIgnore]
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSeqFreq();
            ((CSeqActionBase)command.Freq).Copy(Freq);
            return command;
        }

        public override void ExecuteNative(
            ICoupler coupler,
            BusinessObjects.ScriptCommandArgs args,
            INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Going through Freq ensures the parameter exists even if nothing has read it earlier.
            if (!ExecuteNativeCommand(Freq, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        private readonly string[] _arborescence =
        {
            "Sequencer",
            "Add (Parameter)",
            "Frequency"
        };
    }
}
