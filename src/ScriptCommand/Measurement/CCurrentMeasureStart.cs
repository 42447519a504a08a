/*
 * Configures and starts a periodic current measurement on the coupler's low-frequency current
 * scope, triggered by an event and run after a delay. GetProperties builds the editor fields and
 * keeps references to the three combo boxes and the starting-character field. InitializeValues
 * then fills the combo boxes from the scope's triggers, its pins and the ranges of the selected
 * pin, and it runs again whenever SelectedPin changes. Changing the trigger enables or disables
 * the starting-character field. ExecuteNative merges the trigger value with the starting character
 * and passes every setting to StartMeasure.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Tools.Enums;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.MPCom.Enumeration;
using MPSDK.Scope;
using MPSDK.SmartCard;

namespace LanraRa.ScriptCommand.Measurement
{
	/// <summary>
	/// Defines <see cref="CCurrentMeasureStart">Start dynamic ICC measure</see> command. It inherits <see cref="CAbstractCommand"/>.
	/// </summary>
	public class CCurrentMeasureStart : CAbstractCommand, IScriptCommand
	{
		/// <summary>
		/// The period field moves in 5 µs steps, which matches MinPeriod, so stepping from the
		/// minimum stays on multiples of 5.
		/// </summary>
		private const int PeriodStep = 5;
		private const int MinStartChar = 1;
		private const int MaxStartChar = 512;
		private const int MinDelay = 0;
		/// <summary>
		/// 2 * 10000000 µs is 20,000,000 µs, which is 20 s.
		/// </summary>
		private const int MaxDelay = 2 * 10000000; //20s
		private const int MinSamples = 1;
		/// <summary>
		/// These limits only bound the numeric fields built in GetProperties; the property setters
		/// accept any int.
		/// </summary>
		private const int MaxSamples = 8192;
		private const int MinPeriod = 5;
		private const int MaxPeriod = 2560;

		/// <summary>
		/// Folder path of the command in the function tree, from the top level down to the leaf.
		/// </summary>
		private readonly string[] _arborescence = new[]
			{
				"Measurement",
				"Dynamic Measurement",
				"Start Dynamic Current Measure"
			};

		/// <summary>
		/// Null until GetProperties runs; InitializeValues returns early while any of these three
		/// is still null.
		/// </summary>
		private LanraRa.ScriptCommand.PropertyParameters.ComboBoxPropertyField _measureProperty;
		private LanraRa.ScriptCommand.PropertyParameters.ComboBoxPropertyField _pinProperty;
		private LanraRa.ScriptCommand.PropertyParameters.ComboBoxPropertyField _rangeProperty;

		private ECurrentRange _currentRange = ECurrentRange.Range_uA;
		private int _delayUs;
		/// <summary>
		/// Defaults to the first entry of the shared trigger list, so a new command always has a
		/// non-null trigger.
		/// </summary>
		private CMeasureTrigger _measureTrigger = CMeasureTrigger.MeasureTriggerList[0];
		private int _nbSamples = 10;

		/// <summary>
		/// Starts at MinPeriod, the smallest value the period field allows.
		/// </summary>
		private int _periodUs = 5;
		private EPin _selectedPin;
		/// <summary>
		/// A value of 0 means no starting character: InParameter omits it and ExecuteNative does
		/// not merge it into the trigger. The field itself only offers 1 to 512.
		/// </summary>
		private int _startingChar;
		private NumericUpDownField _startingCharField;

		/// <summary>
		/// Gets or sets the selectedPin property which defines the selected pin for the command.
		/// </summary>
		/// <value>The selectedPin property.</value>
		[XmlElement]
		public EPin SelectedPin
		{
			get { return _selectedPin; }
			set
			{
				if (_selectedPin != value)
				{
					_selectedPin = value;
					// The offered ranges depend on the chosen pin, so the combo values are rebuilt
					// before the UI is told to refresh.
					this.InitializeValues();
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the current range property.
		/// </summary>
		/// <value>The current range property.</value>
		[XmlElement]
		public ECurrentRange CurrentRange
		{
			get { return _currentRange; }
			set
			{
				if (_currentRange != value)
				{
					_currentRange = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the measure trigger property.
		/// </summary>
		[XmlElement]
		public CMeasureTrigger MeasureTrigger
		{
			get { return _measureTrigger; }
			set
			{
				if (_measureTrigger != value)
				{
					_measureTrigger = value;
					_measureTrigger.UpdateVersion(); // to use the good version of the chip board (s3p or s4c)

					// Switching between character-based and other triggers enables or disables the
					// starting-character field without rebuilding all the fields.
					this.EnableDisableStartChar();
					
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets char.
		/// </summary>
		/// <value>The char.</value>
		[XmlElement]
		public int StartingChar
		{
			get { return _startingChar; }
			set
			{
				if (_startingChar != value)
				{
					_startingChar = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the delay in us.
		/// </summary>
		/// <value>The delay in us.</value>
		[XmlElement]
		public int DelayUs
		{
			get { return _delayUs; }
			set
			{
				if (_delayUs != value)
				{
					_delayUs = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the nb samples.
		/// </summary>
		/// <value>The nb samples.</value>
		[XmlElement]
		public int NbSamples
		{
			get { return _nbSamples; }
			set
			{
				if (_nbSamples != value)
				{
					_nbSamples = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the period in us.
		/// </summary>
		/// <value>The period in us.</value>
		[XmlElement]
		public int PeriodUs
		{
			get { return _periodUs; }
			set
			{
				if (_periodUs != value)
				{
					_periodUs = value;
					OnUserInterfaceDescriptionChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the default name of the command. Not visible on the GUI.
		/// </summary>
		/// <value>The default name of the command.</value>
		[XmlIgnore]
		public override string DefaultName
		{
			get { return GroupMeasurement.Trim() + ":Start Dynamic Current Measure"; }
		}

		/// <summary>
		/// Gets the input parameters as string for display.
		/// </summary>
		/// <value>The input parameters.</value>
		[XmlIgnore]
		public override string InParameter
		{
            get {
                // s stays empty when no starting character is set; otherwise it holds its own
                // label and number.
                string s = "";
                if (StartingChar != 0)
                    s = " Char Start Nb: " + StartingChar;
                // The enum names are shortened for display: "Pin" is removed from the pin name,
                // and a range such as Range_uA becomes " µA" after "Range_" is stripped and "uA"
                // is replaced.
                return "Pin: " + _selectedPin.ToString().Replace("Pin", string.Empty) +
                       " Current range: " +
                       _currentRange.ToString().Replace("Range_", string.Empty).Replace("mA", " mA").Replace(
                           "uA", " µA") + " Measure trigger: " + _measureTrigger + " Starting Char: " + s +
                       " Delay: " + _delayUs + " Nb Samples: " + _nbSamples + " Period: " + _periodUs;
            }
		}

		/// <summary>
		/// Gets the output parameters as string for display.
		/// </summary>
		/// <value>The output parameters.</value>
		[XmlIgnore]
		public override string OutParameter
		{
			get { return string.Empty; }
		}


		/// <summary>
		/// Gets the properties.
		/// </summary>
		public override IEnumerable<PropertyField> GetProperties()
		{
			var fields = new List<PropertyField>();

            // New field objects are created on each call and replace the stored references, so
            // later updates go to the latest set of fields.
            _pinProperty = new ComboBoxPropertyField("Pin", "Contact to be measured.",
                                                      PropertyHelper<CCurrentMeasureStart>.GetProperty
                                                          (c => c.SelectedPin), this);

            _rangeProperty = new ComboBoxPropertyField("Range", "Current range to be used.",
                                                        PropertyHelper<CCurrentMeasureStart>.GetProperty
                                                            (c => c.CurrentRange), this);

            _measureProperty = new ComboBoxPropertyField("Measure Trigger",
                                                          "Trigger condition. The measure will start when the trigger condition will be reached.",
                                                          PropertyHelper<CCurrentMeasureStart>.GetProperty
                                                              (c => c.MeasureTrigger), this);
            fields.Add(_pinProperty);
            fields.Add(_rangeProperty);
            fields.Add(_measureProperty);

            // The starting-character field is only enabled if the current trigger is
            // character-based.
            this._startingCharField = new NumericUpDownField("Starting Character",
                                                              "Character occurrence (from 1 to 512). ",
                                                              PropertyHelper<CCurrentMeasureStart>.GetProperty(
                                                                  c => c.StartingChar), FieldType.NumericUpDown,
                                                              MinStartChar, MaxStartChar, this)
            {
                Enable = IsEnabledStartingChar()
            };
            fields.Add(_startingCharField);

            var p = new NumericUpDownField("Period", "Defines the time between two measurements.",
                                           PropertyHelper<CCurrentMeasureStart>.GetProperty(
                                               c => c.PeriodUs), FieldType.NumericUpDown, MinPeriod, MaxPeriod,
                                           this) { Unit = "µs", Step = PeriodStep };
            fields.Add(p);
            // The description asks for a delay that is a multiple of the period, but only the 0 to
            // 20 s bounds are set on this field.
            var delayField = new NumericUpDownField("Trigger Delay",
                                                    "Waiting time between the condition and the first measurement expressed in μs. It must be a multiple of period value.",
                                                    PropertyHelper<CCurrentMeasureStart>.GetProperty(
                                                        c => c.DelayUs), FieldType.NumericUpDown, MinDelay,
                                                    MaxDelay, this) { Unit = "µs"};

            fields.Add(delayField);

            fields.Add(new NumericUpDownField("Samples Number", "Number of samples used to compute the current average",
                                              PropertyHelper<CCurrentMeasureStart>.GetProperty(
                                                  c => c.NbSamples), FieldType.NumericUpDown, MinSamples,
                                              MaxSamples, this));


            // Must come after all the fields exist: InitializeValues needs the three combo boxes,
            // and EnableDisableStartChar needs _startingCharField.
            InitializeValues();
            EnableDisableStartChar();

			return fields;
		}

        private void InitializeValues()
        {
            // GetProperties has not run yet, for example on a clone or during deserialization, so
            // there are no combo boxes to fill.
            if (_pinProperty == null || _rangeProperty == null || _measureProperty == null)
                return;

            var pinTab = new Dictionary<string, object>();
            var rangeTab = new Dictionary<string, object>();
            var measureTab = new Dictionary<string, object>();

            // With no coupler, all three combo boxes get empty value lists, but their default
            // values are still set below.
            if (CScriptPlugin.Coupler != null)
            {
                var scope =
                    CScriptPlugin.Coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureCurrent) as
                    ILowFreqMeasureCurrent;
                // Triggers are keyed by ToString, so two triggers with the same text would make
                // Dictionary.Add throw.
                if (scope != null)
                    foreach (var testType in scope.AvailableTriggers)
                        measureTab.Add(testType.ToString(), testType);


                if (scope != null)
                {
                    var pinList = scope.AvailablePins;
                    // Falls back to the first available pin when SelectedPin is not offered, so
                    // the range list then shows that pin's ranges. This line requires at least one
                    // pin.
                    CMeasurePin pinSelected = pinList[0];
                    foreach (var measurePin in pinList)
                    {
                        pinTab.Add(measurePin.Pin.GetDisplayName(), measurePin.Pin);
                        if (measurePin.Pin == SelectedPin)
                            pinSelected = measurePin;
                    }

                    // Only the keys of the pin's range table are used, as the selectable current
                    // ranges.
                    if (pinSelected != null && pinSelected.Ranges != null)
                        foreach (var rangeDico in pinSelected.Ranges)
                        {
                            var currentRange = rangeDico.Key;
                            rangeTab.Add(currentRange.GetDisplayName(), currentRange);
                        }
                }
            }

            _pinProperty.PossibleValues = pinTab;
            // The default shows the stored selection by display name, even when the scope does not
            // offer it.
            _pinProperty.DefaultValue = SelectedPin.GetDisplayName();

            _rangeProperty.PossibleValues = rangeTab;
            _rangeProperty.DefaultValue = CurrentRange.GetDisplayName();

            _measureProperty.PossibleValues = measureTab;

            if (MeasureTrigger != null)
                _measureProperty.DefaultValue = MeasureTrigger.ToString();
        }

        private void EnableDisableStartChar()
        {
            // Runs from the MeasureTrigger setter, which may fire before GetProperties has created
            // the field.
            if (this._startingCharField == null || MeasureTrigger == null)
                return;
            //disable or enable only if the trigger change the check done in the setter 
            this._startingCharField.Enable = IsEnabledStartingChar();
        }

        private bool IsEnabledStartingChar()
        {
            // With no trigger, the field is enabled by default.
            if (MeasureTrigger == null)
                return true; //default

            // The trigger's Label is compared with the text of the six beginning-of-character
            // triggers and the two end-of-character triggers. Any other trigger disables the
            // field.
            return MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_CLF.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_ICC.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_IFD.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_UICC.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_USB_HOST.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.BEGINNING_CHAR_USB_SLAVE.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.END_CHAR_ICC.ToString()
                   || this.MeasureTrigger.Label == CMeasureTrigger.END_CHAR_IFD.ToString();
        }


        /// <summary>
        /// The command is offered only when the coupler exposes the low-frequency current scope.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var scope = coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureCurrent) as ILowFreqMeasureCurrent;
            return scope != null;
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <value>The tool tip text.</value>
        public override string ToolTipText
		{
			get { return "Start current measure"; }
		}

		/// <summary>
		/// Gets the description text explaining the function of the command.
		/// </summary>
		/// <value>The description text.</value>
		public override string DescriptionText
		{
			get
			{
				return
					"Initialise the system in order to measure the current periodically after the " +
					"detection of an event on the IO line and after a predefined time. This permits to " +
					"get several measurements at given times. The\n" +
					"measurements are downloaded using GetCurrentMeasure command.";
			}
		}


		/// <summary>
		/// Gets the arborescence table that states in which folders and sub-folders of the less function tree
		/// this command is to be placed.
		/// </summary>
		/// <value>The arborescence table.</value>
		public override string[] Arborescence
		{
			get { return _arborescence; }
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override IScriptCommand CloneWithSameArgs()
		{
			// The copy goes through the setters. Because the clone has no fields yet,
			// InitializeValues and EnableDisableStartChar return early, and the clone shares the
			// same trigger object, on which the setter calls UpdateVersion.
			var clone = new CCurrentMeasureStart
					{
                        CurrentRange = _currentRange,
                        DelayUs = _delayUs,
                        MeasureTrigger = this._measureTrigger,
                        NbSamples = NbSamples,
                        PeriodUs = PeriodUs,
                        SelectedPin = SelectedPin,
                        StartingChar = StartingChar
					};
			return clone;
		}

		/// <summary>
		/// Executes the command (when script executed).
		/// </summary>
		/// <param name="coupler">The coupler.</param>
		/// <param name="args">The arguments.</param>
		/// <param name="parent">The parent native command.</param>
		public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
		{
			base.ExecuteNative(coupler, args, parent);
            // The starting character is merged by bitwise OR. For example, StartingChar 5 sets
            // bits 0 and 2 of the trigger Value. It is merged only when the trigger is
            // character-based, so a leftover number is ignored for other triggers.
            uint startTrigger = MeasureTrigger.Value;
            if (StartingChar != 0 && IsEnabledStartingChar())
            {
                startTrigger |= (uint)StartingChar;
            }
            // This is a direct cast with no null check; Exists is where the presence of the scope
            // is tested.
            var dynamicCurrentMeasure = (ILowFreqMeasureCurrent)coupler.GetScopeInterface(EScopeInterface.LowFreqMeasureCurrent);
            dynamicCurrentMeasure.StartMeasure(SelectedPin, CurrentRange, startTrigger, DelayUs, NbSamples, PeriodUs);
        }
	}
}
