/*
 * Sequencer command that resets the SWP line for a set duration, keeping that duration and its
 * unit enum in a CActivationSwpReset and caching the matching CUnit from the factory's list. The
 * editor reads and writes through ResetDuration and Unit, which update the action object and raise
 * a user-interface change notification. GetProperties builds the editor fields and keeps the
 * duration field, so a later unit change can reset its maximum from DurationMaxValue. Execution
 * runs the base step, then the action, and marks the result failed when the action reports false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqActivationSwpReset : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Equals UInt32.MaxValue; DurationMaxValue returns it as the cap when the unit is
        /// microseconds.
        /// </summary>
        private const long MaxMicroSecond = 4294967295;
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Activation)", "SWP IO Reset" };
        private readonly CContactEFactory _factory = new CContactEFactory();
        private CActivationSwpReset _activationSwpReset;
        /// <summary>
        /// Cached CUnit that should match ActivationSwpReset.ResetUnit; InParameter reads this
        /// field directly.
        /// </summary>
        private CUnit _unit;
        /// <summary>
        /// Set only by GetProperties and null until the editor fields are built, which is why the
        /// Unit setter checks it.
        /// </summary>
        private LongNumericUpDownField _resetDurationField;

        public CSeqActivationSwpReset()
        {
            // Starts on the second entry of the factory's unit list, so that list must hold at
            // least two entries.
            _unit = ListUnit[1];
        }

        [XmlElement] public CActivationSwpReset ActivationSwpReset
        {
            get
            {
                if (_activationSwpReset == null)
                {
                    _activationSwpReset = CScriptPlugin.Coupler != null ? new CActivationSwpReset(CScriptPlugin.Coupler) : new CActivationSwpReset();
                    // A fresh action gets a duration of 50, expressed in whatever ResetUnit the
                    // new object starts with.
                    _activationSwpReset.ResetDuration = 50;
                    _activationSwpReset.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationSwpReset;
            }
            set
            {
                // Values are copied into the existing object, which keeps its event subscription,
                // and _unit is re-derived so the label follows the loaded enum. A value that
                // arrives before the object exists is dropped.
                if (_activationSwpReset != null && value != null)
                {
                    _activationSwpReset.ResetDuration = value.ResetDuration;
                    _activationSwpReset.ResetUnit = value.ResetUnit;

                    _unit = _factory.GetSeqUnitsTons((int)_activationSwpReset.ResetUnit);
                }
            }
        }

        public CUnit[] ListUnit
        {
            get { return _factory.ListEUnitsTons; }
        }

        public CUnit Unit
        {
            get
            {
                // Re-derives the unit from the action's enum when nothing is cached or the cached
                // unit has no label.
                if (_unit == null || _unit.Label == null)
                {
                    _unit = _factory.GetSeqUnitsTons((int)ActivationSwpReset.ResetUnit);
                }
                return _unit;
            }
            set
            {
                // An identical reference changes nothing, so no notification is raised.
                if (_unit == value)
                {
                    return;
                }

                _unit = value;
                // value must be non-null here because its Unit member is read.
                ActivationSwpReset.ResetUnit = value.Unit;
                if (_resetDurationField != null)
                {
                    // Keeps the editor's upper bound in step with the newly chosen unit.
                    _resetDurationField.MaxValue = DurationMaxValue;
                }
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        public long ResetDuration
        {
            get { return ActivationSwpReset.ResetDuration; }
            set
            {
                ActivationSwpReset.ResetDuration = value;
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each bound is UInt32.MaxValue scaled to the unit. EUnit.Unit gives 4294967295 / 1000000
        /// = 4294 by integer division, MicroSecond gives 4294967295, NanoSecond gives 4294967295 ×
        /// 1000, and any other unit, or a null Unit, gives 4294967295 / 1000 = 4294967.
        /// </summary>
        private long DurationMaxValue
        {
            get {
                if (Unit == null) return 4294967;

                switch (Unit.Unit)
                {
                    case EUnit.Unit:
                        return UInt32.MaxValue / 1000000;
                    case EUnit.MicroSecond:
                        return MaxMicroSecond;
                    case EUnit.NanoSecond:
                        return 4294967295000;
                    default:
                        return 4294967;
                } 
            } 
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        SWP IO Reset"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A duration of 50 yields "SWP reset during: 50 " followed by the cached unit's
                // label.
                return "SWP reset during: " + ActivationSwpReset.ResetDuration + " " + _unit.Label;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The field ranges from 0 to the cap for the current unit and is stored so the Unit
            // setter can update its MaxValue later.
            _resetDurationField = new LongNumericUpDownField("Duration", "Reset SWP", PropertyHelper<CSeqActivationSwpReset>.GetProperty(t => t.ResetDuration), FieldType.LongNumericUpDown, 0, DurationMaxValue, this);
            // Each unit label maps to its CUnit object; ToDictionary throws if two units share a
            // label.
            var unitCombobox = new ComboBoxPropertyField("Unit", "Defines the unit for SWP reset in "
                                                                 + "second" + ", "
                                                                 + "millisecond" + ", "
                                                                 + "microsecond" + " or "
                                                                 + "nanosecond",
                                                         PropertyHelper<CSeqActivationSwpReset>.GetProperty(t => t.Unit),
                                                         this)
            {
                PossibleValues = ListUnit.ToList().ToDictionary(t => t.Label, t => (object)t)
            };
            
            // Preselects the current unit; Unit's getter may first re-derive it from the action.
            if (Unit != null)
            {
                unitCombobox.DefaultValue = Unit.Label;
            }

            return new List<PropertyField>
                {
                    _resetDurationField,
                    unitCombobox
                };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.SwpReset);
        }

        public override string ToolTipText
        {
            get { return "Cold ISO Activation"; }
        }

        public override string DescriptionText { get { return "Reset SWP"; } }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The constructor sets the clone's _unit to ListUnit[1]; the lookup below replaces it.
            var clone = new CSeqActivationSwpReset();
            // Copies the reset parameters, then re-derives the clone's unit from the copied enum.
            clone.ActivationSwpReset.Copy(ActivationSwpReset);
            clone._unit = _factory.GetSeqUnitsTons((int)clone.ActivationSwpReset.ResetUnit);
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(ActivationSwpReset, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
