/*
 * Builds a sequencer script command that sets parity-in parameters: the sampling moment of the
 * card's error signal, the delay between character repetitions and the number of repetitions. A
 * CParameterParityIn object is created lazily. Every member, including the three int wrappers
 * bound to the property grid, goes through the ParityIn property, so the object exists before use.
 * Each wrapper setter writes into that object and raises the interface description change, and
 * execution sends the object to the inherited ExecuteNativeCommand.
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
    public class CSeqParityIn : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        #region Fields

        readonly string[] _arborescence = { NameSpaceResources.Sequencer,
                                            NameSpaceResources.AddParameter,
                                            NameSpaceResources.ParityIn };

        /// <summary>
        /// Null until ParityIn is read or set, or until CloneWithSameArgs fills it on a copy; each
        /// creation path subscribes the inherited PropertyChanged handler.
        /// </summary>
        private CParameterParityIn _parityIn;

        #endregion
        #region SubCommand
        [XmlElement]
        public CParameterParityIn ParityIn
        {
            get
            {
                if (_parityIn == null)
                {
                    // The getter prefers the coupler-aware constructor when a plugin coupler
                    // exists; the setter and cloning create the object with the parameterless one.
                    _parityIn = (CScriptPlugin.Coupler != null) ? new CParameterParityIn(CScriptPlugin.Coupler) : new CParameterParityIn();
                    _parityIn.PropertyChanged += parameter_PropertyChanged;
                }
                return _parityIn;

            }
            // Copies sampling moment, delay and iteration into the owned instance rather than
            // replacing it; a null value still creates the instance but copies nothing.
            set
            {
                if (_parityIn == null)
                {
                    _parityIn = new CParameterParityIn();
                    _parityIn.PropertyChanged += parameter_PropertyChanged;
                }

                if (_parityIn != null && value != null)
                {
                    _parityIn.SamplingMoment = value.SamplingMoment;
                    _parityIn.Delay = value.Delay;
                    _parityIn.Iteration = value.Iteration;
                }
            }
        }
        #endregion
        #region PluginParameters
        /// <summary>
        /// Goes through ParityIn, so reading it on a new command creates the parameter object
        /// first; every set raises the description change, even for an unchanged value.
        /// </summary>
        public int SamplingMoment
        {
            get
            {
                return ParityIn.SamplingMoment;
            }
            set
            {
                ParityIn.SamplingMoment = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public int Delay
        {
            get
            {
                return ParityIn.Delay;
            }
            set
            {
                ParityIn.Delay = value;
                OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
            }
        }

        public int Iteration
        {
            get
            {
                return ParityIn.Iteration;
            }
            set
            {
                ParityIn.Iteration = value;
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
                return "        " + NameSpaceResources.ParityIn;
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {

                // Example: sampling moment 5, delay 10 and iteration 2 give "Sampling moment: 5
                // Delay: 10 Iteration: 2".
                var result = string.Format("Sampling moment: {0} Delay: {1} Iteration: {2}", ParityIn.SamplingMoment, ParityIn.Delay, ParityIn.Iteration);
                return result;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each field's limits come from the parameter object's min and max at this call. The
            // unit label is built from the clock cycle text, " after 10" and the Etu text.
            var samplingMoment = new NumericUpDownField("Error Signal Sampling",
                                      "Define the sampling moment. The sampling will occur at 10.5 Etu + \"Start of error signal\" parameter",
                                      PropertyHelper<CSeqParityIn>.GetProperty(t => t.SamplingMoment),
                                      FieldType.NumericUpDown,
                                      ParityIn.SamplingMomentMin, ParityIn.SamplingMomentMax, this)
            { Unit = CMeasureUnitValues.ClockCycles + " after 10" + CMeasureUnitValues.Etu };

            var delay = new NumericUpDownField("Delay of Character Repetition",
                                     "Defines the delay between the repetition of the character",
                                      PropertyHelper<CSeqParityIn>.GetProperty(t => t.Delay),
                                      FieldType.NumericUpDown,
                                      ParityIn.DelayMin, ParityIn.DelayMax, this) 
                                      { Unit = CMeasureUnitValues.ClockCycles };
            var iteration = new NumericUpDownField("Repetition Number",
                                      "Defines the number of repetition of the character",
                                      PropertyHelper<CSeqParityIn>.GetProperty(t => t.Iteration),
                                      FieldType.NumericUpDown,
                                      ParityIn.IterationMin, ParityIn.IterationMax, this);

            return new List<PropertyField> { samplingMoment, delay, iteration };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.C7816_PARITY_IN);
        }
        public override string ToolTipText
        {
            get{return "Set parity in";}
        }

        public override string DescriptionText
        {
            get{return "Detect the error signal emitted by the smart card";}
        }


        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSeqParityIn();
            // A new command has no parameter object yet, because the class creates it only on
            // first access. This branch therefore runs and builds one with the parameterless
            // constructor, hooked to the new command's handler, before Copy fills it from this
            // command's ParityIn.
            if (command._parityIn == null)
            {
                command._parityIn = new CParameterParityIn();
                command._parityIn.PropertyChanged += command.parameter_PropertyChanged;
            }
            command._parityIn.Copy(ParityIn);
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Base execution runs first; a false return from sending ParityIn marks the result
            // failed.
            if (!ExecuteNativeCommand(ParityIn, coupler, args, parent))
            { Result.Failed = true; }
        }
        #endregion
    }
}
