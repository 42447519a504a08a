/*
 * Wraps the SDK's StartRfMeasure action as a sequencer script command that starts an analog
 * capture on a chosen trigger after a delay. The trigger is stored directly on the wrapped action.
 * The delay is edited through a TimeFieldObject in microseconds, whose UpdateControl callback,
 * UpdateTimeControl, converts it to nanoseconds and writes it to the action's Delay. Exists fills
 * static trigger and delay-bound fields from the coupler's burst scope interface, which the
 * constructor and GetProperties later read to build the delay limits and the trigger combo.
 * ExecuteNative runs the action and marks the result failed when it does not succeed.
 */
namespace LanraRa.ScriptCommand.Simulator.Contactless
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	using LanraRa.BusinessObjects;
	using LanraRa.ScriptCommand.Interfaces;
	using LanraRa.ScriptCommand.PropertyParameters;

	using MPSDK;
	using MPSDK.MPCom.Enumeration;
	using MPSDK.Protocol;
	using MPSDK.Protocol.Simulator;
	using MPSDK.Protocol.Simulator.Contactless.Action;
	using MPSDK.Scope;

#pragma warning disable 1591

    public class SimCl_StartRfMeasure : CSimCl_CommandBase, IScriptCommand, LanraRa.Interfaces.IScriptSequence
	{
		#region Fields
		/// <summary>
		/// The command keeps this instance for its whole lifetime. The StartRfMeasure setter copies
		/// into it, so the PropertyChanged hook made in the constructor stays attached.
		/// </summary>
		private readonly StartRfMeasure _startRfMeasure;

		/// <summary>
		/// Shared by all instances. It stays null until Exists succeeds on a coupler that exposes a
		/// burst scope interface with RF triggers.
		/// </summary>
		private static List<ERfMeasureTrigger> _availableTriggers;

		/// <summary>
		/// Delay bounds in nanoseconds, shared by all instances and zero until SetAvailableTriggers
		/// runs. The constructor copies them into each new TriggerDelay, so a command created
		/// before that has limits of 0 to 0.
		/// </summary>
		private static int _maxDelayTrigger;
		private static int _minDelayTrigger;

		private TimeFieldObject _triggerDelay;

		private LongNumericUpDownField _triggerDelayField;
		private ComboBoxPropertyField _triggerStartField;

		private readonly string[] _arborescence = { "Card Emulation Sequencer", "Add (Configure)", "Add Common", "Start Analog Capture" };

		/// <summary>
		/// Lets the TriggerDelay getter block re-entry into its callback re-attachment branch while
		/// that branch runs.
		/// </summary>
		private bool _setTrigDelay = true;
		#endregion

		#region Constructor

		///<summary>
		/// Initializes a new instance of the <see cref="SimCl_StartRfMeasure"/> class.
		///</summary>
		public SimCl_StartRfMeasure()
		{
			_startRfMeasure = CScriptPlugin.Coupler != null? new StartRfMeasure(CScriptPlugin.Coupler) : new StartRfMeasure();

			_startRfMeasure.PropertyChanged += parameter_PropertyChanged;

		    // Max and Min are the nanosecond bounds divided by 1000 with integer division, so the
		    // remainder is dropped; a 2,500,500 ns maximum gives 2500 µs. The assignment goes
		    // through the setter, which keeps this object because no delay exists yet.
		    TriggerDelay = new TimeFieldObject
		                   {
		                       Unit = EUnit.Microsecond,
		                       Value = 0,
                               StepUs = 1,
		                       MinValueNs = _minDelayTrigger,
		                       MaxValueNs = _maxDelayTrigger,
		                       Step = 1,
		                       Max = _maxDelayTrigger/1000,
		                       Min = _minDelayTrigger/1000,
		                       UpdateControl = () => UpdateTimeControl(_triggerDelayField, TriggerDelay)
		                   };

            // Sets the default trigger. Any description update the setter makes returns at once
            // here, because the combo field does not exist yet.
            SelectedTrigger = ERfMeasureTrigger.RfTransmitter0;
		}
		#endregion

		#region Public properties
		[XmlElement]
		public StartRfMeasure StartRfMeasure
		{
		    get { return _startRfMeasure; }
		    // Copies only Delay and TriggerEvent into the existing action and ignores null. Both
		    // cloning and XML loading reach the action this way.
		    set
			{
			    if (_startRfMeasure != null)
			        if (value != null)
			        {
			            _startRfMeasure.Delay = value.Delay;
			            _startRfMeasure.TriggerEvent = value.TriggerEvent;
			        }
			}
		}

		/// <summary>
        /// Gets the name of the command when it is inserted in the sequence
        /// </summary>
		[XmlIgnore]
		public override string DefaultName { get { return NAME_TAB + "Start Analog Capture"; } }

		/// <summary>
		/// The summary joins the trigger's display name with the microsecond value and unit held in
		/// TriggerDelay, not with the nanosecond Delay on the action.
		/// </summary>
		[XmlIgnore]
		public override string InParameter { get { return "Trig Start: " + RfMeasureTrigger.GetName(SelectedTrigger) + ", Delay: " + TriggerDelay.Value + " " + TriggerDelay.Unit; } }

	    ///<summary>
	    /// Check if the command exist in the coupler
	    ///</summary>
	    ///<param name = "coupler"></param>
	    ///<returns>true is exist in coupler</returns>
	    public override bool Exists(ICoupler coupler)
	    {
	        // Availability is checked against the ETimePointMeasure simulator action. The coupler
	        // must then be contactless with burst-in-sequencer support, and && short-circuits so
	        // the cast follows the type test.
	        var exist = Exists(coupler, ESimAction.ETimePointMeasure);

            exist = exist && coupler is MPSDK.Coupler.CouplerType.CouplerContactless && ((MPSDK.Coupler.CouplerType.CouplerContactless)coupler).MeasurementFeatureSupported.BurstInSequencerSupported;

            if (exist)
            {
                // The trigger list and delay bounds are filled only as a side effect of a
                // successful check; until then GetProperties offers only the selected trigger.
                SetAvailableTriggers(coupler);
            }

	        return exist;
	    }

		/// <summary>
		/// Gets the command 'ToolTip'
		/// </summary>
		public override string ToolTipText { get { return "Captures the analog measurement starting on a specified trigger"; } }

		public override string DescriptionText { get { return "Indicates if the Picc type B sends or doesn’t send the End Of Frame.\r\n" +
															  "When a PICC type B doesn’t send EOF, it is mandatory to inform the system in order to detect the end of transmission as soon as the subcarrier disappears."; } }

		/// <summary>
		/// Gets the Explorer bar arborescence
		/// </summary>
		public override string[] Arborescence { get { return _arborescence; } }

	    /// <summary>
	    /// The time used to wait for the acquisition after triggers
	    /// </summary>
	    public TimeFieldObject TriggerDelay {
            get
            {
                // Re-attaches the UpdateControl callback whenever the stored object has none. The
                // flag stops this branch from being entered again while the lambda is being
                // assigned.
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
	            // The first assignment, made by the constructor, keeps the object itself. Later
	            // assignments copy only the value, converted between the incoming unit and the
	            // stored unit, so the stored unit, bounds and callback survive; null is ignored.
	            if(_triggerDelay==null)
	                _triggerDelay = value;
                else if (value != null)
                    _triggerDelay.Value = TimeFieldObject.ConvertValue(value.Value, _triggerDelay.Unit, value.Unit);
            }
	    }

        /// <summary>
        /// Gets the list of available triggers.
        /// </summary>
        /// <value>
        /// The list of available triggers.
        /// </value>
        public List<ERfMeasureTrigger> AvailableTriggers { get { return _availableTriggers; } }

        /// <summary>
        /// Gets or sets the selected trigger.
        /// </summary>
        /// <value>
        /// The selected trigger.
        /// </value>
        public ERfMeasureTrigger SelectedTrigger 
        {
            // Reads and writes go straight to the wrapped action's TriggerEvent, so the combo and
            // the action cannot hold different triggers.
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

		#region private methods

        private void SetAvailableTriggers(ICoupler coupler)
        {
            // Returns without touching the static list or bounds when the coupler has no burst
            // contactless scope interface or that interface reports no RF triggers, so values from
            // an earlier coupler remain.
            var burstClMeasure = coupler.GetScopeInterface(EScopeInterface.BurstCl) as IBurstClMeasure;
            if (burstClMeasure == null || burstClMeasure.RfTriggersAvailable == null)
                return;
            _minDelayTrigger = burstClMeasure.TriggerDelayMin;
            _maxDelayTrigger = burstClMeasure.TriggerDelayMax;

            // These fixed triggers are offered on every qualifying coupler, in this combo order. A
            // contactless coupler then appends its card-emulation triggers.
            _availableTriggers = new List<ERfMeasureTrigger>
                                 {
                                     ERfMeasureTrigger.RfTransmitter0,
                                     ERfMeasureTrigger.RfTransmitter1,
                                     ERfMeasureTrigger.NoTrigger,
                                     ERfMeasureTrigger.BeginOfScmod,
                                     ERfMeasureTrigger.StartOfPauseA,
                                     ERfMeasureTrigger.ResponseStart,
                                     ERfMeasureTrigger.ResponseStop,
                                     ERfMeasureTrigger.VoltmeterTriggerSmall,
                                     ERfMeasureTrigger.Trigger404,
                                     ERfMeasureTrigger.Trigger431
                                 };

            // On the path from Exists the coupler has already passed the CouplerContactless test,
            // so the cast succeeds there.
            var coupler2 = coupler as MPSDK.Coupler.CouplerType.CouplerContactless;
            if (coupler2 != null)
                _availableTriggers.AddRange(coupler2.GetAvailableCardEmulationTriggers());
        }

		#endregion

		#region CSimCommandBase Members
		/// <summary>
		/// Gets all properties that need to appear in the property view
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<PropertyField> GetProperties()
		{
		    _triggerStartField = new ComboBoxPropertyField(
		        "Trigger start: ",
		        "",
		        PropertyHelper<SimCl_StartRfMeasure>.GetProperty(t => t.SelectedTrigger),
		        this)
		    {
		        PossibleValues = (AvailableTriggers ?? new List<ERfMeasureTrigger> { SelectedTrigger }).ToDictionary(t => RfMeasureTrigger.GetName(t), t => (object) t),
		        DefaultValue = SelectedTrigger
		    };

            // Unit suffix shown in the field and in its description, matching TriggerDelay's
            // microsecond unit.
            var unit = " µs";

		    // The field is bound to TriggerDelay.Value and limited by TriggerDelay's microsecond
		    // Min and Max. Those bounds were fixed when this command was constructed, and the
		    // description text captures them at this call.
		    _triggerDelayField = new LongNumericUpDownField
		        ("Delay: ",
		         $"Delay applied after the detection of the trigger before starting the measurement.\r\n"+
                 $"Minimum = {TriggerDelay.Min}{unit} - Maximum = {TriggerDelay.Max}{unit}",
		         PropertyHelper<SimCl_StartRfMeasure>.GetProperty(t => t.TriggerDelay.Value), FieldType.LongNumericUpDown,
		         TriggerDelay.Min, TriggerDelay.Max, this, TriggerDelay)
		    {
                Unit = unit,
		        Step = TriggerDelay.Step
		    };

		    return new List<PropertyField>
		           {
		               _triggerStartField,
		               _triggerDelayField,
		           };
		}

		/// <summary>
		/// Updates the control of a TimeFieldObject
		/// </summary>
		/// <param name="control">Numeric updown associate with</param>
		/// <param name="obj">TimeFieldObject</param>
		public virtual void UpdateTimeControl(LongNumericUpDownField control, TimeFieldObject obj)
		{
		    // Does nothing before GetProperties has created the delay field.
		    if (control == null)
                return;
            control.UpdateValue();
		    // The cast binds before the multiplication, so Value becomes a long and is then scaled
		    // from microseconds to nanoseconds; 25 µs gives a Delay of 25000.
		    var delay = (long) TriggerDelay.Value*1000;

            StartRfMeasure.Delay = delay;
		}

	    /// <summary>
	    ///     Updates the trigger description.
	    /// </summary>
	    private void UpdateTriggerDescription()
	    {
	        // Returns before GetProperties has built the trigger combo, for example during
	        // construction.
	        if (_triggerStartField == null)
	            return;

            var stDesc = "";

		    // Each trigger with a case maps to a fixed sentence. Any trigger without a case,
		    // including card-emulation triggers the coupler adds beyond those listed, gets an
		    // empty description.
		    switch (SelectedTrigger)
		    {
		        case ERfMeasureTrigger.NoTrigger:
		            stDesc = "The capture is started at the execution of this command.";
		            break;
                case ERfMeasureTrigger.RfTransmitter0:
		            stDesc = "The capture is started when RF field is switched on.";
		            break;
                case ERfMeasureTrigger.RfTransmitter1:
		            stDesc = "The capture is started when RF field is switched off.";
		            break;
		        case ERfMeasureTrigger.BeginOfScmod:
		            stDesc = "The capture is started when the lower tester starts to modulate.";
		            break;
		        case ERfMeasureTrigger.StartOfPauseA:
		            stDesc = "The capture is started when the lower tester stops to modulate.";
		            break;
                case ERfMeasureTrigger.ResponseStart:
		            stDesc = "The capture is started when the beginning of the response of the device under test is detected.";
		            break;
                case ERfMeasureTrigger.ResponseStop:
		            stDesc = "The capture is started when the end of the response of the device under test is detected.";
		            break;
                case ERfMeasureTrigger.VoltmeterTriggerSmall:
		            stDesc = "The capture is started when a signal is received on Trigger 4 (back of the lower tester).";
		            break;
                case ERfMeasureTrigger.Trigger404:
		            stDesc = "The capture is started when a Type A PCD Sequence Z is detected.";
		            break;
		        case ERfMeasureTrigger.Trigger415:
		            stDesc = "The capture is started when a Type B PCD Start of Frame is detected. This trigger is only availbale in card emulation mode";
		            break;
		        case ERfMeasureTrigger.Trigger412:
		            stDesc = "The capture is started when the first Type A character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";
		            break;
		        case ERfMeasureTrigger.Trigger418:
		            stDesc = "The capture is started when the first Type B character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";
		            break;
		        case ERfMeasureTrigger.Trigger426:
		            stDesc = "The capture is started when the first Type F character is detected (the capture starts after the reception of this char). This trigger is only availbale in card emulation mode";
		            break;
                case ERfMeasureTrigger.Trigger431:
		            stDesc =  "The capture is started when a Type V PCD SoF is detected.";
		            break;
                case ERfMeasureTrigger.Trigger440:
		            stDesc = "The capture is started when a Type F 212 PCD Start of Sequence is detected (during TR1). This trigger is only availbale in card emulation mode";
		            break;
                case ERfMeasureTrigger.Trigger441:
		            stDesc = "The capture is started when a Type F 424 PCD Start of Sequence is detected (during TR1). This trigger is only availbale in card emulation mode";
		            break;
                default:
		            stDesc = "";
		            break;
		    }
		    
            _triggerStartField.Description = stDesc;
            
	    }

		/// <summary>
		/// Duplicate the command
		/// </summary>
		/// <returns></returns>
		public override IScriptCommand CloneWithSameArgs()
		{
			// Built without a coupler and filled by Copy, then passed through the new command's
			// StartRfMeasure setter, which copies Delay and TriggerEvent into its own action.
			var startRfMeasure = new StartRfMeasure();
			startRfMeasure.Copy(StartRfMeasure);

			var cmd = new SimCl_StartRfMeasure
			{
				StartRfMeasure = startRfMeasure,
                SelectedTrigger = SelectedTrigger
			};

            // The clone is assigned through the TriggerDelay setter, which copies only the
            // converted value into the delay object the new command already created.
            if (TriggerDelay != null)
                cmd.TriggerDelay = TriggerDelay.Clone();

		    return cmd;
		}

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="coupler"></param>
        /// <param name="args"></param>
        /// <param name="parent">The parent script sequence object</param>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
		{
			// Base execution runs first. A false result from running the action flags the command
			// as failed rather than throwing.
			base.ExecuteNative(coupler, args, parent);

			if (!ExecuteNative(_startRfMeasure, coupler, args, parent))
				Result.Failed = true;
		}
		#endregion
	}
}
