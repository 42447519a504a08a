/*
 * Starts an analog (RF burst) capture on a contactless coupler once a chosen trigger fires, after
 * a configurable delay. Exists must run first on a supporting coupler, because it fills static
 * trigger-list and delay-limit fields that every instance shares; constructors and GetProperties
 * read these fields later. GetProperties builds a trigger combo box and a delay field and keeps
 * references to both. Changing SelectedTrigger then rewrites the combo's description, and
 * TriggerDelay's handler refreshes the delay field. ExecuteNative multiplies the microsecond delay
 * by 1000 and sends one burst configuration to the coupler's measurement interface.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.MPCom.Enumeration;
using MPSDK.Scope;

using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Measurement.SpyTcl3
{
    public class AdvancedSpyTrigger : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path under which the command is listed; Arborescence returns it as-is.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Measurement", "Start Analog Capture" };
        /// <summary>
        /// Static and shared by all instances; stays null until SetAvailableTriggers succeeds.
        /// </summary>
        private static List<ERfMeasureTrigger> _availableTriggers;
        /// <summary>
        /// Used as nanosecond limits (MinValueNs/MaxValueNs) and divided by 1000 for the
        /// microsecond bounds. As static ints they are 0 until SetAvailableTriggers runs, so an
        /// instance built earlier gets a 0..0 range.
        /// </summary>
        private static int _maxDelayTrigger;
        private static int _minDelayTrigger;
        /// <summary>
        /// Backing field; assign through SelectedTrigger so the combo description follows.
        /// </summary>
        private ERfMeasureTrigger _selectedTrigger;
        private TimeFieldObject _triggerDelay;
        /// <summary>
        /// Set by GetProperties. The UpdateControl lambda reads this field each time it is invoked,
        /// so it always targets the latest field.
        /// </summary>
        private LongNumericUpDownField _triggerDelayField;
        /// <summary>
        /// Re-entrance guard for the TriggerDelay getter.
        /// </summary>
        private bool _setTrigDelay = true;
        /// <summary>
        /// Set by GetProperties and rewritten by UpdateTriggerDescription; null before the first
        /// GetProperties call.
        /// </summary>
        private ComboBoxPropertyField _triggerStartField;

        public AdvancedSpyTrigger()
        {
            // Built from the static limits as they stand at this moment. For example, a max of
            // 2,500,999 ns gives MaxValueNs 2500999 and Max 2500, since integer division drops the
            // remainder. Value starts at 0.
            TriggerDelay = new TimeFieldObject { Unit = MPSDK.Protocol.EUnit.NanoSecond,
                                                 Value = 0,
                                                 StepUs = 1,
                                                 MinValueNs = _minDelayTrigger,
                                                 MaxValueNs = _maxDelayTrigger,
                                                 Step = 1,
                                                 Max = _maxDelayTrigger / 1000,
                                                 Min = _minDelayTrigger / 1000
                                                };
            // The lambda reads _triggerDelayField when called, not now, so it reaches the field
            // created by any later GetProperties call. Until then UpdateTimeControl gets null and
            // returns.
            TriggerDelay.UpdateControl = () => UpdateTimeControl(_triggerDelayField, TriggerDelay);
            // Goes through the setter; _triggerStartField is still null here, so no description is
            // written.
            SelectedTrigger = ERfMeasureTrigger.RfOn;
        }

        public override string DefaultName
        {
            get
            {
                return "Measurement:Start Analog Capture";
            }
        }

        public override string InParameter
        {
            get
            {
                // For example, RfOn with Value 1500 gives the trigger's display name, then "1,500"
                // followed by the microsecond unit text. N0 with the invariant culture keeps the
                // thousands separator fixed.
                return "Trig Start: " + MPSDK.MPCom.Enumeration.RfMeasureTrigger.GetName(_selectedTrigger) + ", Delay: " +
                       TriggerDelay.Value.ToString("N0", CultureInfo.InvariantCulture) +
                       CMeasureUnitValues.Microsecond;
            }
        }

        public override string OutParameter
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipText
        {
            get
            {
                return "Captures the analog measurement starting on a specified trigger";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Captures the analog measurement starting on a specified trigger";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public TimeFieldObject TriggerDelay
        {
            get
            {
                // Re-attaches the refresh handler when the held object has none, for example an
                // instance stored by the setter while _triggerDelay was still null.
                if(_triggerDelay != null && _triggerDelay.UpdateControl == null && _setTrigDelay)
                {
                    // The flag is false while the handler is assigned, so a getter call reached
                    // during that assignment skips this block instead of recursing.
                    _setTrigDelay = false;
                    _triggerDelay.UpdateControl = () => UpdateTimeControl(_triggerDelayField, TriggerDelay);
                    _setTrigDelay = true;
                }
                return _triggerDelay;
            }
            set
            {
                // The first assignment keeps the given instance. Later ones keep the existing
                // object, with its handler and limits, and copy only the value, converted by
                // ConvertValue between value.Unit and the held Unit. Once an object is held, a
                // null value is ignored.
                if(_triggerDelay == null)
                {
                    _triggerDelay = value;
                }
                else if(value != null)
                {
                    _triggerDelay.Value = TimeFieldObject.ConvertValue(value.Value, _triggerDelay.Unit, value.Unit);
                }
            }
        }

        /// <summary>
        /// Shared static list; null until Exists has run on a supporting coupler.
        /// </summary>
        public List<ERfMeasureTrigger> AvailableTriggers
        {
            get
            {
                return _availableTriggers;
            }
        }

        public ERfMeasureTrigger SelectedTrigger
        {
            get
            {
                return _selectedTrigger;
            }

            set
            {
                // Stored first so UpdateTriggerDescription reads the new value.
                _selectedTrigger = value;
                UpdateTriggerDescription();
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The clone's constructor has already created a TriggerDelay, so the assignment below
            // takes the setter's copy branch. The clone keeps its own object and handler and
            // receives only the converted value.
            var clone = new AdvancedSpyTrigger { Name = Name,
                                                 ExpectedReturnCode = ExpectedReturnCode,
                                                 SelectedTrigger = SelectedTrigger };
            if(TriggerDelay != null)
            {
                clone.TriggerDelay = TriggerDelay.Clone();
            }

            return clone;
        }

        public override bool Exists(ICoupler coupler)
        {
            var c = coupler as CouplerContactless;
            // Only contactless couplers reporting advanced triggers qualify. A true result also
            // refreshes the shared trigger list and delay limits as a side effect.
            if(c == null || !c.IsAdvancedTriggersAvailable)
            {
                return false;
            }
            SetAvailableTriggers(coupler);
            return true;
        }

        private void SetAvailableTriggers(ICoupler coupler)
        {
            // Without the burst measurement interface or a trigger report, the previous static
            // values stay in place.
            var measure = coupler.GetScopeInterface(EScopeInterface.Burst_RsaAndCardEmulation) as IBurstClMeasure;
            if(measure == null || measure.RfTriggersAvailable == null)
            {
                return;
            }
            _minDelayTrigger = measure.TriggerDelayMin;
            _maxDelayTrigger = measure.TriggerDelayMax;
            // Rebuilt on each call, so repeated Exists calls do not pile up entries. The ten fixed
            // triggers come first, then the ones the coupler offers for card emulation.
            _availableTriggers = new List<ERfMeasureTrigger> { ERfMeasureTrigger.RfOn,
                                                               ERfMeasureTrigger.RfOff,
                                                               ERfMeasureTrigger.Now,
                                                               ERfMeasureTrigger.OtherCardPcdStart,
                                                               ERfMeasureTrigger.OtherCardPcdStop,
                                                               ERfMeasureTrigger.OtherCardStart,
                                                               ERfMeasureTrigger.OtherCardStop,
                                                               ERfMeasureTrigger.Trig4,
                                                               ERfMeasureTrigger.PcdCharA,
                                                               ERfMeasureTrigger.PcdSov5
                                                             };
            
            // Called only from Exists, where the coupler is already known to be a
            // CouplerContactless.
            var m = coupler as CouplerContactless;
            if (m != null)
            {
               _availableTriggers.AddRange(m.GetAvailableCardEmulationTriggers());
            }
        }

        /// <summary>
        /// Until Exists has filled AvailableTriggers, only the selected trigger is offered. Two
        /// triggers with the same display name would make ToDictionary throw.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            // Each call makes new fields and replaces the stored references, so later description
            // and value updates reach only the newest pair. Keys are display names and values are
            // the enum boxed as object.
            _triggerStartField = new ComboBoxPropertyField("Trigger start: ", "",
                                                           PropertyHelper<AdvancedSpyTrigger>.GetProperty(t => t.SelectedTrigger), this)
                                     {
                                         PossibleValues = (AvailableTriggers ?? new List<ERfMeasureTrigger> { SelectedTrigger }).ToDictionary(t => RfMeasureTrigger.GetName(t), t => (object)t),
                                         DefaultValue = SelectedTrigger
                                     };

            // The delay field works in microseconds. Its bounds are TriggerDelay.Min and Max,
            // which are the device limits divided by 1000, and the help text shows them with this
            // unit.
            string unit = " µs";
            _triggerDelayField = new LongNumericUpDownField("Delay: ",
                                                            "Delay applied after the detection of the trigger before starting the measurement.\r\n" +
                                                            string.Format("Minimum = {0}{2} - Maximum = {1}{2}", TriggerDelay.Min,
                                                                          TriggerDelay.Max, unit),
                                                            PropertyHelper<AdvancedSpyTrigger>.GetProperty(t => t.TriggerDelay.Value),
                                                            FieldType.LongNumericUpDown, TriggerDelay.Min, TriggerDelay.Max, this, TriggerDelay) { Unit = unit, Step = TriggerDelay.Step };

            return new List<PropertyField> { _triggerStartField, _triggerDelayField };
        }

        /// <summary>
        /// Asks the bound field to re-read its value; does nothing before GetProperties has created
        /// it. Derived commands can override this.
        /// </summary>
        public virtual void UpdateTimeControl(LongNumericUpDownField control, TimeFieldObject obj)
        {
            if(control == null)
            {
                return;
            }
            control.UpdateValue();
        }

        private void UpdateTriggerDescription()
        {
            // Before GetProperties there is no combo to describe, so the constructor's first
            // assignment returns here.
            if(_triggerStartField == null)
            {
                return;
            }
            
            switch(SelectedTrigger)
            {
                case ERfMeasureTrigger.RfOn:
                    _triggerStartField.Description = "The capture is started when RF field is switched on.";
                    break;
                case ERfMeasureTrigger.RfOff:
                    _triggerStartField.Description = "The capture is started when RF field is switched off.";
                    break;
                case ERfMeasureTrigger.Now:
                    _triggerStartField.Description = "The capture is started at the execution of this command.";
                    break;
                case ERfMeasureTrigger.OtherCardPcdStart:
                    _triggerStartField.Description = "The capture is started when the lower tester starts to modulate.";
                    break;
                case ERfMeasureTrigger.OtherCardPcdStop:
                    _triggerStartField.Description = "The capture is started when the lower tester stops to modulate.";
                    break;
                case ERfMeasureTrigger.OtherCardStart:
                    _triggerStartField.Description = "The capture is started when the beginning of the response of the device under test is detected.";
                    break;
                case ERfMeasureTrigger.OtherCardStop:
                    _triggerStartField.Description = "The capture is started when the end of the response of the device under test is detected.";
                    break;
                case ERfMeasureTrigger.Trig4:
                    _triggerStartField.Description = "The capture is started when a signal is received on Trigger 4 (back of the lower tester).";
                    break;
                case ERfMeasureTrigger.PcdCharA:
                    _triggerStartField.Description = "The capture is started when a Type A PCD Sequence Z is detected.";
                    break;
                case ERfMeasureTrigger.PcdSof5:
                    _triggerStartField.Description = "The capture is started when a Type B PCD Start of Frame is detected. This trigger is only availbale in card emulation mode";
                    break;
                case ERfMeasureTrigger.PcdTypeAFirstChar:
                    _triggerStartField.Description = "The capture is started when the first Type A character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";
                    break;
                case ERfMeasureTrigger.PcdTypeBFirstChar:
                    _triggerStartField.Description = "The capture is started when the first Type B character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";
                    break;
                case ERfMeasureTrigger.PcdTypeFFirstChar:
                    _triggerStartField.Description = "The capture is started when the first Type F character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";
                    break;
                case ERfMeasureTrigger.PcdSof3_12:
                    _triggerStartField.Description = "The capture is started when a Type F 212 PCD Start of Sequence is detected (during TR1). This trigger is only availbale in card emulation mode";
                    break;
                case ERfMeasureTrigger.PcdSof3_24:
                    _triggerStartField.Description = "The capture is started when a Type F 424 PCD Start of Sequence is detected (during TR1). This trigger is only availbale in card emulation mode";
                    break;
                case ERfMeasureTrigger.PcdSov5:
                    _triggerStartField.Description = "The capture is started when a Type V PCD SoF is detected.";
                    break;
                // Any trigger without a case of its own gets an empty description.
                default:
                    _triggerStartField.Description = "";
                    break;
            }
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            var measure = coupler.GetScopeInterface(EScopeInterface.Burst_RsaAndCardEmulation) as IBurstClMeasure;
            // Returns without error, and without running the base step, when the coupler has no
            // burst measurement interface.
            if(measure == null)
            {
                return;
            }
            base.ExecuteNative(coupler, args, parent);
            // Value is in microseconds, so 25 becomes 25000, which is cast to int and sent as
            // Delay.
            long delay = TriggerDelay.Value * 1000;
            var clConfig = new CMeasureClConfig { Delay = (int)delay, RfTrigger = SelectedTrigger };
            // StartRfBurstMeasure receives a single enabled burst config wrapping the trigger and
            // delay; nothing is written to Result.
            var burstConfig = new CBurstClConfig {Enabled = true, GlobalConfig = clConfig};
            measure.StartRfBurstMeasure(burstConfig);
        }
    }
}
