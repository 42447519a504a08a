/*
 * Adds a cold-reset activation action to the open sequence, holding its timing in a
 * CActivationCold parameter object. The object is created on first access, using
 * CScriptPlugin.Coupler when one is set, and its PropertyChanged is wired to
 * parameter_PropertyChanged. The flat Tb and NbAdditionalClockCycle properties wrap its fields, so
 * the numeric UI fields can bind to them and raise the description event. Execution hands the
 * parameter object to ExecuteNativeCommand and marks the result failed if that returns false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqActivationCold : CSeqCommandBase, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Activation)", "ISO7816 Cold Activation" };
        /// <summary>
        /// Created lazily by the ActivationCold getter. Code that reads this field directly can see
        /// null, whereas the property always returns an object.
        /// </summary>
        private CActivationCold _activationCold;

        #region Properties

        [XmlElement]
        public CActivationCold ActivationCold
        {
            get
            {
                if (_activationCold == null)
                {
                    // The coupler-aware constructor is used when CScriptPlugin.Coupler is set at
                    // the moment of first access; otherwise the parameterless one is used. Either
                    // way, the event subscription happens only once, at creation.
                    _activationCold = CScriptPlugin.Coupler != null ? new CActivationCold(CScriptPlugin.Coupler) : new CActivationCold();
                    _activationCold.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationCold;
            }
            set
            {
                // Copies the two values into the existing object instead of replacing it, so the
                // PropertyChanged subscription made at creation stays attached.
                if (_activationCold == null || value == null)
                    return;
                _activationCold.Tb = value.Tb;
                _activationCold.NbAdditionalClockCycle = value.NbAdditionalClockCycle;
            }
        }

        public int Tb
        {
            get
            {
                return ActivationCold != null ? ActivationCold.Tb : 0;
            }
            set
            {
                if (ActivationCold == null)
                    return;

                ActivationCold.Tb = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public int NbAdditionalClockCycle
        {
            get
            {
                return ActivationCold == null ? 0 : ActivationCold.NbAdditionalClockCycle;
            }
            set
            {
                if (ActivationCold == null)
                    return;

                ActivationCold.NbAdditionalClockCycle = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        ISO7816 Cold Activation";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Example: Tb 500 with 10 additional cycles reads "Activation Cold: 500
                // Additional: 10". Reading ActivationCold here creates the object if it does not
                // exist yet.
                return "Activation Cold: " + ActivationCold.Tb + " Additional: " + ActivationCold.NbAdditionalClockCycle;
            }
        }

        #endregion

        #region IScriptCommandBase Members

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The minimum and maximum come from the parameter object itself, so the spin-box
            // limits follow whatever this CActivationCold instance reports.
            NumericUpDownField tb = new NumericUpDownField("tb", "Defines the time between clock activation and reset high (time tb in ISO 7816-3, §6.2.2).", PropertyHelper<CSeqActivationCold>.GetProperty(t => t.Tb), FieldType.NumericUpDown, ActivationCold.TbMin, ActivationCold.TbMax, this)
            {
                Unit = CMeasureUnitValues.ClockCycles
            };

            NumericUpDownField additionalNumericUpDown = new NumericUpDownField("Additional Time", "Additional Time", PropertyHelper<CSeqActivationCold>.GetProperty(t => t.NbAdditionalClockCycle), FieldType.NumericUpDown, ActivationCold.NbAdditionalClockCycleMin, ActivationCold.NbAdditionalClockCycleMax, this)
            {
                Unit = CMeasureUnitValues.ClockCycles
            };
            return new List<PropertyField> { tb, additionalNumericUpDown };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Supported only if the coupler offers the ActivationCold sequence action, as checked
            // by the base helper.
            return Exists(coupler, ESeqAction.ActivationCold);
        }

        public override string ToolTipText
        {
            get
            {
                return "Cold ISO Activation";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Defines the Activation sequence (Cold reset)";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        #endregion

        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqActivationCold();
            // The clone's getter builds its own parameter object and Copy fills it from this one,
            // so the two commands never share a single object.
            clone.ActivationCold.Copy(ActivationCold);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return marks the command failed rather than throwing.
            if (!ExecuteNativeCommand(ActivationCold, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
