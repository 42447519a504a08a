/*
 * Builds a sequencer script command that sets SWP modulation, meaning the durations of the low and
 * high states and the unit they are expressed in. One CParametersSwpModulation object is created
 * in the constructor and never replaced, and the XML setter, the property fields, cloning and
 * native execution all use that same instance. GetProperties keeps the two duration fields it
 * creates, so a later change of Unit can push new bounds into them through UpdateMinMax. Execution
 * sends the object through the inherited ExecuteNativeCommand.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Culture;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;
using LanraRa.Interfaces;


namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqParametersSwpModulation : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        #region Fields

        readonly string[] _arborescence = { NameSpaceResources.Sequencer,
                                            NameSpaceResources.AddParameter,
                                            NameSpaceResources.SwpModulation };

        /// <summary>
        /// Assigned once in the constructor and never reassigned, so the PropertyChanged
        /// subscription made there stays attached for the life of the command.
        /// </summary>
        private readonly CParametersSwpModulation _swpModulation;
        private readonly CContactEFactory _factory = new CContactEFactory();
        private int _max;
        private int _min;
        /// <summary>
        /// Kept from the last GetProperties call so UpdateMinMax can adjust their limits; both stay
        /// null until GetProperties runs.
        /// </summary>
        private NumericUpDownField _duration0Field;
        private NumericUpDownField _duration1Field;
        #endregion
        public CSeqParametersSwpModulation()
        {
            // Uses the coupler-aware constructor when a plugin coupler is available, otherwise the
            // parameterless one.
            _swpModulation = (CScriptPlugin.Coupler != null) ? new CParametersSwpModulation(CScriptPlugin.Coupler) : new CParametersSwpModulation();
            _swpModulation.unit = EUnit.MICROSECOND;
            _swpModulation.State0Duration = 25;
            _swpModulation.State1Duration = 75;
            _swpModulation.PropertyChanged += parameter_PropertyChanged;
        }

        #region SubCommand
        [XmlElement]
        public CParametersSwpModulation SwpModulation
        {
            get
            {
                return _swpModulation;
            }
            // Copies each value into the existing instance instead of replacing it, so the event
            // subscription and the reference passed to the property fields stay valid; a null
            // value is ignored and the current settings remain.
            set
            {
                if (_swpModulation != null && value != null)
                {
                    _swpModulation.State0Duration = value.State0Duration;
                    _swpModulation.State1Duration = value.State1Duration;
                    _swpModulation.StateDurationMax = value.StateDurationMax;
                    _swpModulation.StateDurationMin = value.StateDurationMin;
                    _swpModulation.unit = value.unit;
                }
            }
        }

        #endregion
        #region PluginParameters

        public CUnit[] ListUnit
        {
            get
            {
                return _factory.ListEUnitusToper;
            }
        }



        public EUnit Unit
        {
            get { return _swpModulation.unit; }
            // Only a real change acts: the new unit is stored, the duration field limits are
            // recomputed for it, and the interface description change is raised; setting the same
            // unit again does nothing.
            set
            {
                if (_swpModulation.unit != value)
                {
                    _swpModulation.unit = value;
                    UpdateMinMax();
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Upper bound for the duration fields in the current unit. Clock cycles use integer
        /// division by 1000, so a StateDurationMax of 5000 gives 5 and 999 gives 0; percent is
        /// fixed at 100; microseconds and any other unit use the raw maximum.
        /// </summary>
        private int Max
        {
            get
            {
                switch (Unit)
                {
                    case EUnit.CLOCKCYCLE:
                        {
                            return SwpModulation.StateDurationMax / 1000;
                        }
                    case EUnit.MICROSECOND:
                        {
                            return SwpModulation.StateDurationMax;
                        }
                    case EUnit.PERCENT:
                        {
                            return 100;
                        }
                    default:
                        return SwpModulation.StateDurationMax;
                }
            }
        }

        /// <summary>
        /// Lower bound counterpart of Max: clock cycles divide StateDurationMin by 1000 with
        /// truncation, percent is fixed at 0, and other units return the raw minimum.
        /// </summary>
        private int Min
        {
            get
            {
                switch (Unit)
                {
                    case EUnit.CLOCKCYCLE:
                        {
                            return SwpModulation.StateDurationMin / 1000;
                        }
                    case EUnit.MICROSECOND:
                        {
                            return SwpModulation.StateDurationMin;
                        }
                    case EUnit.PERCENT:
                        {
                            return 0;
                        }
                    default:
                        return SwpModulation.StateDurationMin;
                }
            }
        }
        #endregion
        #region BaseCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        " + NameSpaceResources.SwpModulation;
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Both durations are followed by the same unit display name; with the constructor
                // defaults this shows 25 for L and 75 for H.
                return string.Format("SWP modulation state L: {0} {1} - state H: {2} {3}",
                                     _swpModulation.State0Duration,
                                     _swpModulation.unit.GetDisplayName(),
                                     _swpModulation.State1Duration,
                                     _swpModulation.unit.GetDisplayName());
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.C7816_SWP_MODULATION);
        }

        public override string ToolTipText
        {
            get
            {
                return "Change SWP modulations";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "SWP modulation";
            }
        }


        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Each call builds new fields and overwrites the stored duration fields; limits come from
        /// Min and Max for the unit in effect at that moment, and both fields bind to the shared
        /// parameter object.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            _duration0Field = new NumericUpDownField("Duration of 'L' State",
                                                     "Defines the duration of a 'logic 0'.",
                                                     PropertyHelper<CSeqParametersSwpModulation>.GetProperty(t => t.SwpModulation.State0Duration),
                                                     FieldType.NumericUpDown,
                                                     Min, Max, this, SwpModulation);

            _duration1Field = new NumericUpDownField("Duration of 'H' State",
                                                     "Defines the duration of a 'logic 1'.",
                                              PropertyHelper<CSeqParametersSwpModulation>.GetProperty(t => t.SwpModulation.State1Duration),
                                              FieldType.NumericUpDown,
                                              Min, Max, this, SwpModulation);

            // Maps each unit's converter name to its enum value for the combo box; only these
            // three units are offered.
            var values = new Dictionary<string, object> { 
                        {UnitConverter.GetName(EUnit.MICROSECOND), EUnit.MICROSECOND}, 
                        {UnitConverter.GetName(EUnit.CLOCKCYCLE), EUnit.CLOCKCYCLE}, 
                        {UnitConverter.GetName(EUnit.PERCENT), EUnit.PERCENT}
                        };

            var unit = new ComboBoxPropertyField("Unit", "Defines the unit of the duration in nanosecond, microsecond and percent", PropertyHelper<CSeqParametersSwpModulation>.GetProperty(t => t.Unit), this, this)
            {
                PossibleValues = values,
                DefaultValue = Unit.GetDisplayName()
            };

            return new List<PropertyField> { _duration0Field, _duration1Field, unit };
        }

        /// <summary>
        /// Does nothing until GetProperties has created both duration fields; after that it gives
        /// both fields the same Min and Max for the current unit.
        /// </summary>
        private void UpdateMinMax()
        {
            if (_duration0Field == null || _duration1Field == null)
            {
                return;
            }
            _duration0Field.MinValue = Min;
            _duration0Field.MaxValue = Max;
            _duration1Field.MinValue = Min;
            _duration1Field.MaxValue = Max;
        }


        public override IScriptCommand CloneWithSameArgs()
        {
            // The new command starts with its constructor defaults, then Copy overwrites them from
            // this command's parameter object.
            var command = new CSeqParametersSwpModulation();
            command.SwpModulation.Copy(SwpModulation);
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base execution runs first; if sending the parameter object then fails, the
            // result is marked failed, while success leaves Result.Failed as the base left it.
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(_swpModulation, coupler, args, parent))
            { Result.Failed = true; }
        }
        #endregion
    }
}
