/*
 * Builds a sequencer script command that sets parity-out parameters: the start and duration of the
 * error signal and the number of repetitions. Its CParameterParityOut object is created lazily by
 * the ParityOut property. The StartValue, Duration and Iteration wrappers, the property grid
 * fields, cloning and execution all reach the object through that property. Each wrapper setter
 * writes into the object and raises the interface description change, and execution sends it to
 * the inherited ExecuteNativeCommand.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.Resources.Culture;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using LanraRa.Interfaces;


namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqParityOut : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        #region Fields

        readonly string[] _arborescence = { NameSpaceResources.Sequencer,
                                            NameSpaceResources.AddParameter,
                                            NameSpaceResources.ParityOut };

        /// <summary>
        /// Null until ParityOut is first read or set; both creation paths subscribe the inherited
        /// PropertyChanged handler.
        /// </summary>
        private CParameterParityOut _parityOut;

        #endregion
        #region SubCommand
        [XmlElement]
        public CParameterParityOut ParityOut
        {
            get
            {
                if (_parityOut == null)
                {
                    // A coupler-aware instance is built when a plugin coupler is available;
                    // creation in the setter always uses the parameterless constructor.
                    _parityOut = (CScriptPlugin.Coupler != null) ? new CParameterParityOut(CScriptPlugin.Coupler) : new CParameterParityOut();
                    _parityOut.PropertyChanged += parameter_PropertyChanged;
                }
                return _parityOut;

            }
            // Assignment copies start, duration and iteration into the owned instance so the
            // subscription is kept; a null value only forces creation.
            set
            {
                if (_parityOut == null)
                {
                    _parityOut = new CParameterParityOut();
                    _parityOut.PropertyChanged += parameter_PropertyChanged;
                }

                if (_parityOut != null && value != null)
                {
                    _parityOut.StartValue = value.StartValue;
                    _parityOut.Duration = value.Duration;
                    _parityOut.Iteration = value.Iteration;
                }
            }
        }
        #endregion
        #region PluginParameters
        /// <summary>
        /// Every wrapper goes through ParityOut, so first use creates the parameter object; each
        /// set raises the description change whether or not the value changed.
        /// </summary>
        public int StartValue
        {
            get
            {
                return ParityOut.StartValue;
            }
            set
            {
                ParityOut.StartValue = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public int Duration
        {
            get
            {
                return ParityOut.Duration;
            }
            set
            {
                ParityOut.Duration = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public int Iteration
        {
            get
            {
                return ParityOut.Iteration;
            }
            set
            {
                ParityOut.Iteration = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }
        #endregion
        #region BaseCommand

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        " + NameSpaceResources.ParityOut;
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {

                // Example: start 4, duration 8 and iteration 1 give "Start: 4 Duration: 8
                // Iteration: 1".
                return string.Format("Start: {0} Duration: {1} Iteration: {2}", ParityOut.StartValue, ParityOut.Duration, ParityOut.Iteration);
            }
        }

        /// <summary>
        /// Builds three fresh fields on each call, with limits read from the parameter object's min
        /// and max properties at that moment. The start field carries a unit label made of the
        /// clock cycle text, " after 10" and the Etu text; duration has only the clock cycle text,
        /// and the repetition field has no unit.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var start = new NumericUpDownField("Error Signal Start",
                                       "Defines the start of the error signal.",
                                      PropertyHelper<CSeqParityOut>.GetProperty(t => t.StartValue),
                                      FieldType.NumericUpDown,
                                      ParityOut.StartValueMin, 
                                      ParityOut.StartValueMax,
                                      this) 
                                      { Unit = CMeasureUnitValues.ClockCycles + " after 10" + CMeasureUnitValues.Etu };

            var duration = new NumericUpDownField("Error Signal Duration",
                                       "Defines the duration of the error signal",
                                      PropertyHelper<CSeqParityOut>.GetProperty(t => t.Duration),
                                      FieldType.NumericUpDown,
                                      ParityOut.DurationMin,
                                      ParityOut.DurationMax,
                                      this) 
                                      { Unit = CMeasureUnitValues.ClockCycles };
            var iteration = new NumericUpDownField("Repetition Number",
                                                    "Defines the start of the error signal.",
                                      PropertyHelper<CSeqParityOut>.GetProperty(t => t.Iteration),
                                      FieldType.NumericUpDown,
                                      ParityOut.IterationMin, 
                                      ParityOut.IterationMax,
                                      this);

            return new List<PropertyField> { start, duration, iteration };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.C7816_PARITY_OUT);
        }

        public override string ToolTipText
        {
            get
            {
                return "Set parity out";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "In case of parity error while receiving character, the MP300 may activate the error signal.";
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
            var command = new CSeqParityOut();
            // Reading command.ParityOut creates the new command's parameter object, using the
            // coupler when one exists, before Copy fills it from this command.
            command.ParityOut.Copy(ParityOut);
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Base execution runs first; a false return from sending ParityOut marks the result
            // failed, and success leaves Result untouched here.
            if (!ExecuteNativeCommand(ParityOut, coupler, args, parent))
            { Result.Failed = true; }
        }
        #endregion
    }
}
