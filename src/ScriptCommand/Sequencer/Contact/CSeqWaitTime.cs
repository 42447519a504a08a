namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;

    using MPSDK;
    using MPSDK.Protocol.Sequencer;
    using MPSDK.Protocol.Sequencer.Action;

    /// <summary>
    /// The wait time command.
    /// </summary>
    public class CSeqWaitTime : CSeqCommandBase
    {
        /// <summary>
        /// The _arborescence.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Wait)", "Time" };

        /// <summary>
        /// The _wait time.
        /// </summary>
        private CWaitTime _waitTime;

        /// <summary>
        /// The _up down field.
        /// </summary>
        private LongNumericUpDownField _upDownField;

        /// <summary>
        /// Gets or sets the wait time.
        /// </summary>
        [XmlElement]
        public CWaitTime WaitTime
        {
            get
            {
                if (this._waitTime == null)
                {
                    // Created on first read, bound to the coupler when connected, and subscribed
                    // once for change handling.
                    this._waitTime = CScriptPlugin.Coupler != null ? new CWaitTime(CScriptPlugin.Coupler) : new CWaitTime();
                    this._waitTime.PropertyChanged += this.parameter_PropertyChanged;
                }

                return this._waitTime;
            }

            set
            {
                // A null value leaves the current wait time untouched.
                if (value == null)
                {
                    return;
                }

                if (this._waitTime == null)
                {
                    this._waitTime = CScriptPlugin.Coupler != null ? new CWaitTime(CScriptPlugin.Coupler) : new CWaitTime();
                    this._waitTime.PropertyChanged += this.parameter_PropertyChanged;
                }

                // Values are copied into the existing instance to keep its subscription and bound
                // fields; the unit is copied with the value so the value's meaning is preserved.
                this._waitTime.NsValue = value.NsValue;
                this._waitTime.Unit = value.Unit;
            }
        }

        /// <summary>
        /// Gets or sets Time.
        /// </summary>
        [XmlIgnore]
        public long Time
        {
            get
            {
                // The stored value is cast to long for the long up-down field; it holds the count
                // in the current unit, nanoseconds or clock cycles.
                return (long)this.WaitTime.NsValue;
            }

            set
            {
                this.WaitTime.NsValue = value;
                this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the time min.
        /// </summary>
        [XmlIgnore]
        public long TimeMin
        {
            get
            {
                // Bounds and step follow the selected unit, using the clock limits for Clock and
                // the nanosecond limits otherwise.
                return Unit.Equals(CWaitTime.EWaitTimeUnit.Clock) ? (long)this.WaitTime.ClkMini : (long)this.WaitTime.NsMini;
            }
        }

        /// <summary>
        /// Gets the time max.
        /// </summary>
        [XmlIgnore]
        public long TimeMax
        {
            get
            {
                return Unit.Equals(CWaitTime.EWaitTimeUnit.Clock) ? (long)this.WaitTime.ClkMaxi : (long)this.WaitTime.NsMaxi;
            }
        }

        /// <summary>
        /// Gets the step.
        /// </summary>
        [XmlIgnore]
        public long Step
        {
            get
            {
                return Unit.Equals(CWaitTime.EWaitTimeUnit.Clock) ? (long)this.WaitTime.ClkStep : (long)this.WaitTime.NsStep;
            }
        }

        /// <summary>
        /// Gets or sets Unit.
        /// </summary>
        [XmlIgnore]
        public CWaitTime.EWaitTimeUnit Unit
        {
            get
            {
                return this.WaitTime.Unit;
            }

            set
            {
                // An unchanged unit skips rebuilding the field limits and UI notification.
                if (this.WaitTime.Unit == value)
                {
                    return;
                }

                this.WaitTime.Unit = value;
                // The field exists only after GetProperties; its range and step are switched to
                // the new unit, while the stored value is left as is.
                if (this._upDownField != null)
                {
                    this._upDownField.MinValue = this.TimeMin;
                    this._upDownField.MaxValue = this.TimeMax;
                    this._upDownField.Step = this.Step;
                }

                this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        ///   The default script command name.
        /// </summary>
        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Time";
            }
        }

        /// <summary>
        ///   The parameters of this command.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Example: 500 with unit Clock displays as "Wait time: 500 Clock".
                return string.Concat("Wait time: ", this.WaitTime.NsValue, " ", this.WaitTime.Unit);
            }
        }

        /// <summary>
        /// Get properties.
        /// </summary>
        /// <returns>
        /// The get properties.
        /// </returns>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var propertyField = new LongNumericUpDownField("Wait", "Defines the period of time to wait ( ns or clock cycle according to unit)", PropertyHelper<CSeqWaitTime>.GetProperty(t => t.Time), FieldType.LongNumericUpDown, this.TimeMin, this.TimeMax, this) { Step = this.Step };

            // Kept so a unit change can later update this field's range and step.
            this._upDownField = propertyField;

            // Offers every unit by name; each name is parsed back to its enum value for the combo
            // box.
            var unitValues = Enum.GetValues(typeof(CWaitTime.EWaitTimeUnit)).Cast<object>().Select(value => value.ToString()).ToList();

            var field = new ComboBoxPropertyField(
                "Unit",
                "Defines the unit (ns or clock cycle)",
                PropertyHelper<CSeqWaitTime>.GetProperty(t => this.Unit),
                this,
                this)
            {
                PossibleValues = unitValues.ToDictionary(t => t, t => Enum.Parse(typeof(CWaitTime.EWaitTimeUnit), t)),
                DefaultValue = this.WaitTime.Unit.ToString()
            };

            return new List<PropertyField> { this._upDownField, field };
        }

        /// <summary>
        /// Exist or not.
        /// </summary>
        /// <param name="coupler">
        /// The coupler.
        /// </param>
        /// <returns>
        /// Exist or not before.
        /// </returns>
        public override bool Exists(ICoupler coupler)
        {
            return this.Exists(coupler, ESeqAction.WAIT_TIME);
        }

        /// <summary>
        ///   Gets the command description.
        /// </summary>
        /// <value> The description. </value>
        public override string ToolTipText
        {
            get
            {
                return "Wait Time";
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Wait time";
            }
        }

        /// <summary>
        ///   Gets the script command tree structure.
        /// </summary>
        /// <value> The tree arborescence. </value>
        public override string[] Arborescence
        {
            get
            {
                return this._arborescence;
            }
        }

        /// <summary>
        /// The clone with same args.
        /// </summary>
        /// <returns>
        /// The <see cref="IScriptCommand"/>.
        /// </returns>
        public override IScriptCommand CloneWithSameArgs()
        {
            var seqAct = new CSeqWaitTime();
            seqAct.WaitTime.Copy(this.WaitTime);
            return seqAct;
        }

        /// <summary>
        /// The execute native.
        /// </summary>
        /// <param name="coupler">
        /// The coupler.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <param name="parent">
        /// The parent.
        /// </param>
        public override void ExecuteNative(ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The backing field is passed directly; it is null unless WaitTime was read or set
            // earlier, and a false return marks the result failed.
            if (!this.ExecuteNativeCommand(this._waitTime, coupler, args, parent))
            {
                this.Result.Failed = true;
            }
        }
    }
}
