/*
 * Models RF perturbation script commands and gives subclasses the shared amplitude, trigger,
 * trigger delay and repeat settings. Subclasses supply labels, the duration hook and the graph
 * shape. Exists stores the coupler's RF triggers in a static list and reports whether the coupler
 * can perturb. GetBaseProperties then builds the editor fields. The field objects carry
 * UpdateControl delegates that resync those controls and redraw the graph through InitPoints and
 * SetPoints. ExecuteNative turns GetParameters into protocol calls that first add the perturbation
 * and then start it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using LanraRa.ViewModels.Interfaces;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Misc;
using MPSDK.Protocol;
using MPSDK.Scope;

namespace LanraRa.ScriptCommand.RfPerturbation.AddPerturbation
{
    public abstract class AddRfPerturbationCommand : CAbstractCommand, IScriptCommand
    {
        #region Fields

        private const string Tab = "\t";
        /// <summary>
        /// Each instance has its own list, so the leaf a subclass constructor appends does not pile
        /// up across instances. Subclasses return it through Arborescence.
        /// </summary>
        protected readonly List<string> BaseArborescence = new List<string> { "RF Perturbations", "Add Perturbation" };
        protected readonly string BaseDefaultName = "RF Perturbations".Trim();
        /// <summary>
        /// Static, so triggers filled in by Exists on one coupler are shared by every instance. It
        /// stays null until Exists has seen a coupler exposing RF triggers; until then
        /// GetBaseProperties offers only the selected trigger.
        /// </summary>
        private static List<ERfMeasureTrigger> _availableTriggers;
        /// <summary>
        /// Re-entrancy guards for the lazy UpdateControl attachment in the Duration, TriggerDelay
        /// and Amplitude getters. A guard is cleared while its delegate is attached, so a getter
        /// read made during that step returns the object instead of recursing. AmplitudeSlope's
        /// SetDurationUpdateControl makes such a read.
        /// </summary>
        private bool _setDuration = true;
        private bool _setTrigDelay = true;
        private bool _setAmplitude = true;
        /// <summary>
        /// Left at its default by the parameterless constructor and set only by the typed
        /// constructor. GetParameters sends it to the device unchanged.
        /// </summary>
        protected ERfPerturbation PerturbationType;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Default constructor used by serialization.
        /// </summary>
        protected AddRfPerturbationCommand()
        {
            // Default core parameters values
            TimeUnits = new List<EUnit> { EUnit.US, EUnit.MS };
            // By default the amplitude runs from 0 to 100 with one decimal, shown with the "%"
            // unit from GetAmplitudeUnit. Any change redraws through InitPoints.
            Amplitude = new DoubleUpDownFieldObject { Value = 50, Step = 1, Digits = 1, Max = 100, Min = 0, UpdateControl = InitPoints };
            // Trigger delay is held in microseconds: Max 7500 µs matches MaxValueNs 7,500,000 ns,
            // and Min 0 matches MinValueNs 0.
            TriggerDelay = new TimeFieldObject
            {
                Unit = EUnit.US,
                Value = 0,
                StepUs = 1,
                // Default step = 1 µs
                MinValueNs = 0,
                // Default min = 0 ns (but depend of the device)
                MaxValueNs = 7500000,
                // Default max = 7.5 ms (but depend of the device)
                Step = 1,
                Max = 7500,
                Min = 0,
                UpdateControl = () =>
                {
                    // Resyncs the trigger delay control with the new unit and bounds before the
                    // graph is redrawn.
                    UpdateTimeControl(_triggerDelayField, TriggerDelay);
                    InitPoints();
                }
            };
            // Goes through the setter, but UpdateTriggerDescription returns early because no combo
            // box exists yet.
            SelectedTrigger = ERfMeasureTrigger.RfEnable;
            // The bounds agree in microseconds: MinValueNs 1000 ns is 1 µs and MaxValueNs
            // 4,000,000,000 ns is 4,000,000 µs. No UpdateControl is set here; the Duration getter
            // asks SetDurationUpdateControl for one.
            Duration = new TimeFieldObject
            {
                MaxValueNs = 4000000000,
                Max = 4000000,
                MinValueNs = 1000,
                Min = 1
            };
        }

        /// <summary>
        /// False after the parameterless constructor and true after the typed one. It sets the
        /// visibility of the Repeat and Loop fields, and when it is false GetParameters sends
        /// int.MaxValue occurrences.
        /// </summary>
        protected bool OccurencesVisible { get; set; }

        /// <summary>
        ///     Default constructors.
        /// </summary>
        /// <param name="rfPerturbation">RF perturbation.</param>
        protected AddRfPerturbationCommand(ERfPerturbation rfPerturbation) : this()
        {
            PerturbationType = rfPerturbation;
            OccurencesVisible = true;
        }

        #endregion

        #region Public Properties

        [XmlIgnore]
        protected IEnumerable<EUnit> TimeUnits { get; set; }

        /// <summary>
        /// Filled by subclass InitPoints overrides, emptied by the base InitPoints, and pushed to
        /// the chart by SetPoints.
        /// </summary>
        [XmlIgnore]
        public PointLists GraphPoints { get; set; }

        public TimeFieldObject Duration
        {
            get
            {
                // When the current object has no UpdateControl, the subclass is asked for one on
                // read. The base hook sets nothing, so with it the check repeats on every read.
                if (_duration != null && _duration.UpdateControl == null && _setDuration)
                {
                    _setDuration = false;
                    SetDurationUpdateControl();

                    _setDuration = true;
                }
                return _duration;
            }
            set { _duration = value; }
        }

        protected virtual void SetDurationUpdateControl() { }

        public TimeFieldObject TriggerDelay
        {
            get
            {
                // Gives an object assigned through the setter without a delegate the same
                // resync-and-redraw behaviour the constructor sets up.
                if (_triggerDelay != null && _triggerDelay.UpdateControl == null && _setTrigDelay)
                {
                    _setTrigDelay = false;
                    _triggerDelay.UpdateControl = () =>
                                                  {
                                                      UpdateTimeControl(_triggerDelayField, TriggerDelay);
                                                      InitPoints();
                                                  };
                    _setTrigDelay = true;
                }
                return _triggerDelay;
            }
            set { _triggerDelay = value; }
        }

        public DoubleUpDownFieldObject Amplitude
        {
            get
            {
                // Same lazy attachment as TriggerDelay, but an amplitude change only needs a
                // redraw.
                if (_amplitude != null && _amplitude.UpdateControl == null && _setAmplitude)
                {
                    _setAmplitude = false;
                    _amplitude.UpdateControl = InitPoints;
                    _setAmplitude = true;
                }
                return _amplitude;
            }
            set { _amplitude = value; }
        }

        public List<ERfMeasureTrigger> AvailableTriggers
        {
            // Returns the shared static list itself. It is null until Exists has seen a coupler
            // with RF triggers.
            get { return _availableTriggers; }
        }

        public ERfMeasureTrigger SelectedTrigger
        {
            get { return _selectedTrigger; }
            set
            {
                _selectedTrigger = value;
                // Keeps the trigger combo box description in step with the choice; this does
                // nothing before GetBaseProperties has built the combo box.
                UpdateTriggerDescription();
            }
        }

        public EUnit SelectedTriggerDelayUnit { get; set; }

        public int Occurences
        {
            get { return _occurences; }
            set
            {
                _occurences = value;
                // The finite count is saved only while Loop is off, so the int.MaxValue written
                // when Loop turns on never replaces the saved count.
                if (!InfiniteOccurrence)
                {
                    _backOccurence = value;
                }
            }
        }

        public bool InfiniteOccurrence
        {
            get { return _infiniteOccurrence; }
            set
            {
                // The flag is stored before Occurences is touched so the setter skips the backup.
                // Example: Repeat 3 gives backup 3; Loop on sets Occurences to int.MaxValue; Loop
                // off restores 3. With a backup of 0, Occurences stays int.MaxValue.
                _infiniteOccurrence = value;
                if (value)
                {
                    _backOccurence = Occurences;
                    Occurences = int.MaxValue;
                }
                else if (_backOccurence > 0)
                {
                    Occurences = _backOccurence;
                }
                UpdateOccurenceField();
            }
        }

        #endregion

        #region Protected Methods and Destructors

        /// <summary>
        /// Only clears the points. Overrides call this first and then rebuild. It runs on
        /// amplitude, delay and time control changes and from GetBaseProperties.
        /// </summary>
        protected virtual void InitPoints()
        {
            if (GraphPoints != null)
            {
                GraphPoints.Clear();
            }
        }

        #endregion

        #region Private Methods

        private void UpdateOccurenceField()
        {
            // Nothing to do before GetBaseProperties or while Repeat is hidden. Otherwise the
            // repeat count can be edited only while Loop is off.
            if (_occurenceField == null || !_occurenceField.Visible) { return; }
            _occurenceField.Enable = !InfiniteOccurrence;
        }

        #endregion

        #region IScriptCommand members

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return string.Empty; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null) { return false; }
            // Runs before the type check, so a non-contactless coupler exposing the burst measure
            // interface still fills the static list. The method returns true only for a
            // CouplerContactless whose RfPerturbationsAvailable is set.
            SetAvailableTriggers(coupler);
            var contactlessCoupler = coupler as CouplerContactless;
            return (contactlessCoupler != null && contactlessCoupler.RfPerturbationsAvailable);
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 1; }
        }

        private void SetAvailableTriggers(ICoupler coupler)
        {
            var clMeasure = coupler.GetScopeInterface(EScopeInterface.BurstClMeasure) as IBurstClMeasure;
            // Only the presence of RfTriggersAvailable is checked; its contents are not read. The
            // list is the same fixed eight triggers every time and is never set back to null, so
            // once filled it stays filled for every instance.
            if (clMeasure != null && clMeasure.RfTriggersAvailable != null)
            {
                _availableTriggers = new List<ERfMeasureTrigger>
                {
                    ERfMeasureTrigger.RfEnable,
                    ERfMeasureTrigger.RfDisable,
                    ERfMeasureTrigger.None,
                    ERfMeasureTrigger.Tx2Start,
                    ERfMeasureTrigger.Tx2End,
                    ERfMeasureTrigger.ResponseStart,
                    ERfMeasureTrigger.ResponseEnd,
                    ERfMeasureTrigger.Trigger4
                };
            }
        }

        #region Abstract Methods and Destructors
        /// <summary>
        /// Subclasses whose amplitude is not a percentage override this; AmplitudeSlope returns an
        /// empty unit.
        /// </summary>
        protected virtual string GetAmplitudeUnit()
        {
            return "%";
        }

        [XmlIgnore]
        public abstract override string DefaultName { get; }

        /// <summary>
        /// Text displayed when the mouse is above the command in the command list.
        /// </summary>
        public abstract override string ToolTipText { get; }

        /// <summary>
        /// Text used in the description field.
        /// </summary>
        public abstract override string DescriptionText { get; }

        /// <summary>
        /// Command tree arborescence
        /// </summary>
        public abstract override string[] Arborescence { get; }

        /// <summary>
        /// Gets the command parameters
        /// </summary>
        /// <returns>
        /// A <see cref="List"/> containing the command parameters.
        /// </returns>
        public abstract override IEnumerable<PropertyField> GetProperties();

        /// <summary>
        /// Clones the command with the same args.
        /// </summary>
        /// <returns>A clone of the command.</returns>
        public abstract override IScriptCommand CloneWithSameArgs();

        #endregion
        /// <summary>
        /// Rebuilds every field on each call, so the UpdateControl delegates always act on the
        /// newest controls. Subclasses put their own fields before these six. The trigger combo box
        /// is keyed by display name, so each offered trigger needs a distinct name. When
        /// AvailableTriggers is null, the combo box lists only the current trigger.
        /// </summary>
        public virtual IEnumerable<PropertyField> GetBaseProperties()
        {
            //Init
            TriggerDelay.UpdateEnabled = true;
            // Reading Duration here lets the getter attach the subclass's UpdateControl before any
            // field is built.
            Duration.UpdateEnabled = true;
            InitPoints();

            //Amplitude
            _amplitudeField = new DoubleNumericUpDownField(GetAmplitudeLabel(), GetAmplitudeDescription(), PropertyHelper<AddRfPerturbationCommand>.GetProperty(t => t.Amplitude.Value), FieldType.DoubleNumericUpDown,
                                                           Amplitude.Min, Amplitude.Max, Amplitude.Digits, this, Amplitude)
            {
                Step = Amplitude.Step,
                Unit = GetAmplitudeUnit()
            };

            //Trigger
            _triggerStartField = new ComboBoxPropertyField("Trigger start: ", "", PropertyHelper<AddRfPerturbationCommand>.GetProperty(t => t.SelectedTrigger), this)
            {
                PossibleValues = (AvailableTriggers ?? new List<ERfMeasureTrigger> { SelectedTrigger }).ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t),
                DefaultValue = SelectedTrigger
            };
            // Called again because the SelectedTrigger setter did nothing while the combo box was
            // missing.
            UpdateTriggerDescription();

            //Trigger delay
            _triggerDelayField = new LongNumericUpDownUnitField("Trigger Delay: ", "Delay applied after the detection of the trigger before starting the perturbation.", PropertyHelper<AddRfPerturbationCommand>.GetProperty(t => t.TriggerDelay.Value),
                                                                PropertyHelper<AddRfPerturbationCommand>.GetProperty(t => t.TriggerDelay.Unit), FieldType.NumericUpDownUnit,
                                                                TriggerDelay.Min, TriggerDelay.Max, this, TriggerDelay)
            {
                PossibleUnitValues = TimeUnits.ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t),
                Unit = EnumTypeConverter.GetDisplayName(TriggerDelay.Unit),
                Step = TriggerDelay.Step
            };

            //Occurence
            _occurenceField = new NumericUpDownField("Repeat: ", "Number of repetitions of the perturbation.", PropertyHelper<AddRfPerturbationCommand>.GetProperty(t => Occurences), FieldType.NumericUpDown, 1, int.MaxValue, this)
            {
                Visible = OccurencesVisible
            };
            // Shares visibility with Repeat, since Loop only has meaning alongside a repeat count.
            _infiniteField = new CheckBoxPropertyField("Loop", "If checked, perturbation will be repeated on each trigger condition.", PropertyHelper<AddRfPerturbationCommand>.GetProperty(t => InfiniteOccurrence), this) { Visible = OccurencesVisible };
            // Runs after both fields exist so Repeat's enabled state matches a Loop value that was
            // loaded earlier.
            UpdateOccurenceField();

            //Graph
            _graphField = new CustomPropertyField(BuildGraphInterface(), this);

            return new List<PropertyField>
            {
                _amplitudeField,
                _triggerStartField,
                _triggerDelayField,
                _occurenceField,
                _infiniteField,
                _graphField
            };
        }

        protected abstract string GetAmplitudeDescription();

        protected abstract string GetAmplitudeLabel();

        /// <summary>
        /// Builds a two-line description: a fixed first line plus a line for the chosen trigger. A
        /// value outside the eight handled triggers gets only the first line.
        /// </summary>
        private void UpdateTriggerDescription()
        {
            if (_triggerStartField == null) { return; }

            var triggerDesc = "";
            switch (SelectedTrigger)
            {
                case ERfMeasureTrigger.RfEnable:
                    triggerDesc = "The perturbation is started when RF field is switched on.";
                    break;
                case ERfMeasureTrigger.RfDisable:
                    triggerDesc = "The perturbation is started when RF field is switched off.";
                    break;
                case ERfMeasureTrigger.None:
                    triggerDesc = "The perturbation is started at the execution of this command.";
                    break;
                case ERfMeasureTrigger.Tx2Start:
                    triggerDesc = "The perturbation is started when the lower tester starts to modulate.";
                    break;
                case ERfMeasureTrigger.Tx2End:
                    triggerDesc = "The perturbation is started when the lower tester stops to modulate.";
                    break;
                case ERfMeasureTrigger.ResponseStart:
                    triggerDesc = "The perturbation is started when the beginning of the response of the device under test is detected.";
                    break;
                case ERfMeasureTrigger.ResponseEnd:
                    triggerDesc = "The perturbation is started when the end of the response of the device under test is detected.";
                    break;
                case ERfMeasureTrigger.Trigger4:
                    triggerDesc = "The perturbation is started when a signal is received on Trigger 4 (back of the lower tester).";
                    break;
            }
            _triggerStartField.Description = "Trigger used to start the perturbation." + Environment.NewLine + triggerDesc;
        }

        protected virtual string Eol
        {
            get { return Environment.NewLine; }
        }

        #endregion

        #region Graph

        private IParameterViewModel BuildGraphInterface()
        {
            // The view model is kept so SetPoints can reach it. Each GetBaseProperties call
            // replaces it.
            _perturbatorViewModel = new PerturbatorChartPropertyViewModel(this);
            return _perturbatorViewModel;
        }

        protected void SetPoints()
        {
            // Until the graph field exists, computed points simply stay in GraphPoints. After
            // that, old points are removed before the new set is added.
            if (_perturbatorViewModel != null)
            {
                _perturbatorViewModel.ClearPoints();
                _perturbatorViewModel.AddPoints(GraphPoints);
            }
        }

        #endregion

        #region UI Elements

        private LanraRa.ScriptCommand.PropertyParameters.DoubleNumericUpDownField _amplitudeField;

        private NumericUpDownField _occurenceField;
        private LongNumericUpDownUnitField _triggerDelayField;
        private ComboBoxPropertyField _triggerStartField;
        private CustomPropertyField _graphField;
        private PerturbatorChartPropertyViewModel _perturbatorViewModel;
        private ERfMeasureTrigger _selectedTrigger;

        #endregion

        #region Methods
        /// <summary>
        /// Copies the unit display name and the Min, Max and Step values from the TimeFieldObject
        /// to the control, refreshes its value, then redraws. A null control returns before the
        /// redraw as well.
        /// </summary>
        public virtual void UpdateTimeControl(LongNumericUpDownUnitField control, TimeFieldObject obj)
        {
            if (control == null) { return; }
            control.Unit = obj.Unit.GetDisplayName();
            control.MaxValue = obj.Max;
            control.MinValue = obj.Min;
            control.Step = obj.Step;
            control.UpdateValue();
            InitPoints();
        }

        #endregion

        #region Data
        private bool _infiniteOccurrence;
        /// <summary>
        /// Last finite repeat count; it stays 0 until Occurences is set while Loop is off.
        /// </summary>
        private int _backOccurence;
        private CheckBoxPropertyField _infiniteField;
        private DoubleUpDownFieldObject _amplitude;
        private TimeFieldObject _triggerDelay;
        private TimeFieldObject _duration;
        private int _occurences;

        #endregion


        /// <summary>
        /// Delay and Duration keep each field's own unit here. MaintainLevel is left at its default
        /// for subclasses to fill in.
        /// </summary>
        public virtual RfPerturbationParameters GetParameters()
        {
            return new RfPerturbationParameters
            {
                PerturbationType = PerturbationType,
                Amplitude = Amplitude.Value,
                Delay = TriggerDelay.Value,
                Duration = Duration.Value,
                Occurences = OccurencesVisible ? Occurences : int.MaxValue,
                StartTrigger = SelectedTrigger
            };
        }

        #region Overrides of CAbstractCommand

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A direct cast, so a protocol interface of another type throws rather than being
            // skipped.
            var crMisc = (CRMisc)coupler.GetProtocolInterface(EProtocolInterface.CRMisc);
            var current = GetParameters();
            // Duration and Delay are passed through ConvertValue with EUnit.NS and each field's
            // selected unit, so the device gets the same unit whichever unit the user picked.
            var conv = new RfPerturbationParameters
            {
                PerturbationType = current.PerturbationType,
                Amplitude = current.Amplitude,
                Duration = TimeFieldObject.ConvertValue(current.Duration, EUnit.NS, Duration.Unit),
                Delay = TimeFieldObject.ConvertValue(current.Delay, EUnit.NS, TriggerDelay.Unit),
                Occurences = current.Occurences,
                StartTrigger = current.StartTrigger,
                MaintainLevel = current.MaintainLevel,
            };
            // The perturbation is added before it is started; the same converted parameters go to
            // both calls.
            crMisc.AddRfPerturbation(conv);
            crMisc.StartRfPerturbation(conv);
        }
        #endregion
    }

}
