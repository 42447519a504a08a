/*
 * Defines a script command that captures an analog RF measurement on a chosen trigger after a
 * delay. It wraps one StartRfMeasure sequencer action, created once per instance and reused for
 * editing, cloning and execution. Exists checks the coupler and, on success, fills static trigger
 * choices and delay limits that every instance shares. GetProperties then builds the trigger combo
 * box and the delay field from those values. Edits flow back through SelectedTrigger and the
 * TriggerDelay callback into the action's TriggerEvent and Delay, and ExecuteNative hands that
 * action to the coupler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Protocol;
using MPSDK.Protocol.Sequencer;

using MPSDK.Scope;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class SeqCl_StartRfMeasure : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        #region Members

        /// <summary>
        /// Created in the constructor and never replaced. Setters copy values into it, so the
        /// PropertyChanged subscription and the Action override keep pointing at the same object.
        /// </summary>
        private readonly MPSDK.Protocol.Sequencer.Contactless.Action.StartRfMeasure _startRfMeasure;
        /// <summary>
        /// Static, so the last successful Exists call sets the choices for every instance. It stays
        /// null until then, and GetProperties falls back to offering only the current trigger.
        /// </summary>
        private static List<ERfMeasureTrigger> _availableTriggers;
        
        /// <summary>
        /// Delay limits in nanoseconds, read from the scope interface. Both stay 0 until
        /// SetAvailableTriggers succeeds, so an instance built earlier gets a range of 0 to 0.
        /// </summary>
        private static int _maxDelayTrigger;
        private static int _minDelayTrigger;

        private TimeFieldObject _triggerDelay;

        private LongNumericUpDownField _triggerDelayField;
        private ComboBoxPropertyField _triggerStartField;

        /// <summary>
        /// Cleared by the TriggerDelay getter while it attaches UpdateControl, so a nested read
        /// does not attach the callback again.
        /// </summary>
        private bool _setTrigDelay = true;
        #endregion

        #region Constructor
        public SeqCl_StartRfMeasure()
        {
            // Binds the action to the plugin's coupler when one is set, and otherwise builds an
            // unbound action.
            _startRfMeasure = CScriptPlugin.Coupler != null
                                  ? new MPSDK.Protocol.Sequencer.Contactless.Action.StartRfMeasure(CScriptPlugin.Coupler)
                                  : new MPSDK.Protocol.Sequencer.Contactless.Action.StartRfMeasure();

            // Any property change on the action is forwarded as a description change of this
            // command.
            _startRfMeasure.PropertyChanged += parameter_PropertyChanged;
            // Limits are kept in ns and also as whole microseconds by integer division. For
            // example, a maximum of 1,500,999 ns gives Max 1500. The callback pushes edits to the
            // delay field and to the action's Delay.
            TriggerDelay = new TimeFieldObject
                               {
                                   Unit = EUnit.NanoSecond,
                                   Value = 0,
                                   StepUs = 1,
                                   MinValueNs = _minDelayTrigger,
                                   MaxValueNs = _maxDelayTrigger,
                                   Step = 1,
                                   Max = _maxDelayTrigger/1000,
                                   Min = _minDelayTrigger/1000,
                                   UpdateControl = () => UpdateTimeControl(_triggerDelayField, TriggerDelay)
                               };

            SelectedTrigger = ERfMeasureTrigger.RfOn;
        }
        #endregion

        #region Properties
        
        [XmlElement]
        public MPSDK.Protocol.Sequencer.Contactless.Action.StartRfMeasure StartRfMeasure
        {
            get { return _startRfMeasure; }
            // Copies Delay and TriggerEvent into the existing action and ignores a null value.
            // TriggerEvent is written directly, bypassing SelectedTrigger, so the trigger
            // description is not refreshed here.
            set
            {
                if (_startRfMeasure != null && value != null)
                {
                    _startRfMeasure.Delay = value.Delay;
                    _startRfMeasure.TriggerEvent = value.TriggerEvent;
                }
            }
        }

        #region Script Command

        [XmlIgnore]
        public override string DefaultName
        {
            get { return NAME_TAB + "Start Analog Capture"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Trig Start: " + RfMeasureTrigger.GetName(SelectedTrigger) + ", Delay: " + TriggerDelay.Value + " " + TriggerDelay.Unit; }
        }

        public override bool Exists(ICoupler coupler)
        {
            // The shared triggers and delay limits are refreshed only when the coupler supports
            // this action.
            bool exist = Exists(coupler, ESeqAction.StartRfMeasure);
            if (exist)
            {
                SetAvailableTriggers(coupler);
            }
            return exist;
        }

        public override string ToolTipText
        {
            get { return "Captures the analog measurement starting on a specified trigger"; }
        }
        
        public override string DescriptionText
        {
            get
            {
                return "Indicates if the Picc type B sends or doesn’t send the End Of Frame.\r\n"
                       + "When a PICC type B doesn’t send EOF, it is mandatory to inform the system in order to detect the end of transmission as soon as the subcarrier disappears.";
            }
        }

        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Configure)", "Add Common", "Start Analog Capture" };

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        #endregion

        #region Other Settings
        public TimeFieldObject TriggerDelay
        {
            get
            {
                // Re-attaches the callback when the stored object has none, for example an object
                // first assigned through the setter. The flag is cleared during the assignment so
                // that a nested read cannot repeat it.
                if (_triggerDelay != null && _triggerDelay.UpdateControl == null && _setTrigDelay)
                {
                    _setTrigDelay = false;
                    _triggerDelay.UpdateControl = () => UpdateTimeControl(_triggerDelayField, TriggerDelay);
                    _setTrigDelay = true;
                }
                return _triggerDelay;
            }
            set
            {
                // The first assignment keeps the object itself. Later assignments only copy the
                // value through ConvertValue with both units, so the existing object's limits,
                // unit and callback stay in place. A null value after the first assignment is
                // ignored.
                if (_triggerDelay == null)
                {
                    _triggerDelay = value;
                }
                else
                {
                    if (value != null)
                    {
                        _triggerDelay.Value = TimeFieldObject.ConvertValue(value.Value, _triggerDelay.Unit, value.Unit);
                    }
                }
            }
        }

        public List<ERfMeasureTrigger> AvailableTriggers
        {
            get { return _availableTriggers; }
        }

        public ERfMeasureTrigger SelectedTrigger
        {
            // Reads and writes the action's TriggerEvent. The description is refreshed only when
            // the value actually changes.
            get { return StartRfMeasure.TriggerEvent; }
            set
            {
                if (StartRfMeasure.TriggerEvent != value)
                {
                    StartRfMeasure.TriggerEvent = value;
                    UpdateTriggerDescription();
                }
            }
        }
        #endregion

        #endregion

        #region Functions
        private void SetAvailableTriggers(ICoupler coupler)
        {
            // The as cast gives null when the interface is missing or of another type. In that
            // case, or when it reports no trigger list, the previous static values are kept.
            IBurstClMeasure scopeInterface = coupler.GetScopeInterface(EScopeInterface.BurstClMeasure_3) as IBurstClMeasure;
            if (scopeInterface == null ||
                scopeInterface.RfTriggersAvailable == null)
            {
                return;
            }

            _minDelayTrigger = scopeInterface.TriggerDelayMin;
            _maxDelayTrigger = scopeInterface.TriggerDelayMax;

            // A fresh list replaces the old one and holds these ten triggers in this order.
            // PcdSofDetection_TypeA is not offered.
            _availableTriggers = new List<ERfMeasureTrigger>();
            _availableTriggers.Add(ERfMeasureTrigger.RfOn);
            _availableTriggers.Add(ERfMeasureTrigger.RfOff);
            _availableTriggers.Add(ERfMeasureTrigger.Manual);
            _availableTriggers.Add(ERfMeasureTrigger.LtStartTx);
            _availableTriggers.Add(ERfMeasureTrigger.LtStopTx);
            _availableTriggers.Add(ERfMeasureTrigger.PiccDetectBegin);
            _availableTriggers.Add(ERfMeasureTrigger.PiccDetectEnd);
            _availableTriggers.Add(ERfMeasureTrigger.Trigger4);
            _availableTriggers.Add(ERfMeasureTrigger.PollingSequenceZ);
            _availableTriggers.Add(ERfMeasureTrigger.TypeV_EofDetection);
        }

        /// <summary>
        /// Builds the trigger combo box and the delay field. Until Exists has set AvailableTriggers,
        /// only the selected trigger is offered.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            //Trigger start
            _triggerStartField = new ComboBoxPropertyField(
                                      "Trigger start: ",
                                      "",
                                      PropertyHelper<SeqCl_StartRfMeasure>.GetProperty(t => t.SelectedTrigger),
                                      this)
                                      {
                                          PossibleValues = (AvailableTriggers ?? new List<ERfMeasureTrigger> { SelectedTrigger }).ToDictionary(t => RfMeasureTrigger.GetName(t), t => (object) t),
                                          DefaultValue = SelectedTrigger,
                                      };

            // The Min and Max shown in the description are the whole-microsecond limits derived in
            // the constructor.
            string unit1 = " µs";
            // Bound to TriggerDelay.Value, with its limits and step taken from the same
            // TriggerDelay object, which is also passed to the field.
            _triggerDelayField = new LongNumericUpDownField(
              "Delay: ",
              string.Format(
                 "Delay applied after the detection of the trigger before starting the measurement.\r\nMinimum = {0}{2} - Maximum = {1}{2}",
                  TriggerDelay.Min, TriggerDelay.Max, unit1),
              PropertyHelper<SeqCl_StartRfMeasure>.GetProperty(t => t.TriggerDelay.Value),
              FieldType.LongNumericUpDown,
              TriggerDelay.Min,
              TriggerDelay.Max,
              this,
              TriggerDelay)
          {

              Unit = unit1,
              Step = TriggerDelay.Step
          };

            // Both fields are kept in members so that later trigger and delay changes can update
            // them.
            return new List<PropertyField> { _triggerStartField, _triggerDelayField };
        }

        public virtual void UpdateTimeControl(LongNumericUpDownField control, TimeFieldObject obj)
        {
            // Before GetProperties has built the field this returns early, so Delay is not
            // written.
            if (control == null)
            {
                return;
            }

            control.UpdateValue();

            //Convert to ns.
            long triggerDelayNs = TriggerDelay.Value*1000;
            // Value is taken as microseconds and scaled to nanoseconds. For example, 25 becomes
            // 25000 written to the action's Delay.
            StartRfMeasure.Delay = triggerDelayNs;
        }

        private void UpdateTriggerDescription()
        {
            // There is nothing to update until GetProperties has created the combo box.
            if (_triggerStartField == null)
            {
                return;
            }

            string description = "";
            // PcdSofDetection_TypeA, and any value not listed here, leave the description empty.
            switch (SelectedTrigger)
            {
                case ERfMeasureTrigger.RfOn:
                    description = "The capture is started when RF field is switched on.";
                    break;
                case ERfMeasureTrigger.RfOff:
                    description = "The capture is started when RF field is switched off.";
                    break;
                case ERfMeasureTrigger.Manual:
                    description = "The capture is started at the execution of this command.";
                    break;
                case ERfMeasureTrigger.LtStartTx:
                    description = "The capture is started when the lower tester starts to modulate.";
                    break;
                case ERfMeasureTrigger.LtStopTx:
                    description = "The capture is started when the lower tester stops to modulate.";
                    break;
                case ERfMeasureTrigger.PiccDetectBegin:
                    description = "The capture is started when the beginning of the response of the device under test is detected.";
                    break;
                case ERfMeasureTrigger.PiccDetectEnd:
                    description = "The capture is started when the end of the response of the device under test is detected.";
                    break;
                case ERfMeasureTrigger.Trigger4:
                    description = "The capture is started when a signal is received on Trigger 4 (back of the lower tester).";
                    break;
                case ERfMeasureTrigger.PollingSequenceZ:
                    description = "The capture is started when a Type A PCD Sequence Z is detected.";
                    break;
                case ERfMeasureTrigger.TypeV_EofDetection:
                    description = "The capture is started when a Type V PCD SoF is detected.";
                    break;
                case ERfMeasureTrigger.PcdSofDetection_TypeA:
                    break;
            }
            _triggerStartField.Description = description;
        }
        #endregion

        #region Interface Implementation

        #region IScriptCommand

        public override IScriptCommand CloneWithSameArgs()
        {
            // The copy goes into a fresh action. The StartRfMeasure setter then copies Delay and
            // TriggerEvent from it into the clone's own action, so the two commands share no
            // action.
            var startRfMeasure = new MPSDK.Protocol.Sequencer.Contactless.Action.StartRfMeasure();
            startRfMeasure.Copy(StartRfMeasure);
            
            var clone = new SeqCl_StartRfMeasure
                 {
                     StartRfMeasure = startRfMeasure,
                     SelectedTrigger = SelectedTrigger,
                 };
            if (TriggerDelay != null)
            {
                // The clone's constructor has already made a TriggerDelay, so this assignment only
                // copies the value into it and keeps the clone's own callback.
                clone.TriggerDelay = TriggerDelay.Clone();
            }

            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
       
            bool passed = ExecuteNativeCommand(_startRfMeasure, coupler, args, parent);
            
            // A false result only marks the command's result as failed; no exception is raised
            // here.
            if (!passed)
            {
                Result.Failed = true;
            }
        }
        #endregion

        #endregion

        #region ICSeqCl_Command

        /// <summary>
        /// Gives the base class the same action instance that is edited and executed here.
        /// </summary>
        protected override MPSDK.Protocol.Sequencer.CSeqActionBase Action
        {
            get { return _startRfMeasure; }
        }
        #endregion
    }
}
