/*
 * Defines a sequencer script command that waits for a selected event, keeping its settings in one
 * CWaitEvent that is created in the constructor and never replaced. The event choice and a
 * character count are exposed as two editable fields. Setting EventValue re-checks whether the
 * count field is enabled and raises a description-changed notification. InParameter and
 * EnableNbCharField both test the same fourteen events for which a count applies, so a change to
 * one list must be mirrored in the other. Execution passes the CWaitEvent to the base class and
 * marks the result failed when that call returns false.
 */
namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using MPModel.Tools.Enums;

    using LanraRa.BusinessObjects;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;

    using MPSDK;
    using MPSDK.Protocol.Sequencer;
    using MPSDK.Protocol.Sequencer.Action;

    /// <summary>
    /// The wait event command.
    /// </summary>
    public class CSeqWaitEvent : CSeqCommandBase
    {
        /// <summary>
        /// The _wait event.
        /// </summary>
        private readonly CWaitEvent _waitEvent;

        /// <summary>
        /// The _arborescence.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Wait)", "Event" };

        /// <summary>
        /// The _nb character field.
        /// </summary>
        private NumericUpDownField _nbCharacterField;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSeqWaitEvent"/> class.
        /// </summary>
        public CSeqWaitEvent()
        {
            // Builds the parameter from the plugin's coupler when one is present, otherwise with
            // the parameterless constructor.
            this._waitEvent = CScriptPlugin.Coupler != null ? new CWaitEvent(CScriptPlugin.Coupler) : new CWaitEvent();
            // The field is readonly, so this subscription is made once per command and forwards
            // every parameter change to the command's handler.
            this._waitEvent.PropertyChanged += this.parameter_PropertyChanged;
        }

        /// <summary>
        /// Gets or sets the wait event.
        /// </summary>
        [XmlElement]
        public CWaitEvent WaitEvent
        {
            get
            {
                return this._waitEvent;
            }

            set
            {
                // Values are copied into the existing instance rather than replacing it, which
                // keeps the constructor's subscription attached. A null value leaves the settings
                // unchanged, but the description-changed notification is still raised.
                if (this._waitEvent != null && value != null)
                {
                    this._waitEvent.WaitEvent = value.WaitEvent;
                    this._waitEvent.NbCharacters = value.NbCharacters;
                }

                this.OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets Event.
        /// </summary>
        public EWaitEvent EventValue
        {
            get
            {
                return this._waitEvent.WaitEvent;
            }

            set
            {
                // Returning when the value is unchanged skips the enable refresh and the
                // notification when the combo box writes back the current selection.
                if (this._waitEvent.WaitEvent == value)
                {
                    return;
                }

                this._waitEvent.WaitEvent = value;
                // A new event may or may not use a count, so the count field's enabled state is
                // re-evaluated before the description is refreshed.
                this.EnableNbCharField();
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
                return "        Event";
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
                // These fourteen events carry a count, so the text includes NbCharacters. For
                // example, a count of 3 with UART_MSG gives "Wait 3 Events: UART_MSG". Every other
                // event gives "Wait Event: " followed by the enum name.
                if (this._waitEvent.WaitEvent == EWaitEvent.MASK_BUF_LOOP || this._waitEvent.WaitEvent == EWaitEvent.MASK_BUF_LOOP_VALUE || this._waitEvent.WaitEvent == EWaitEvent.MASK_BUF_LOOP_ADDR || this._waitEvent.WaitEvent == EWaitEvent.MASK_BUF_LOOP_ALT || this._waitEvent.WaitEvent == EWaitEvent.READ32_OF_1024 || this._waitEvent.WaitEvent == EWaitEvent.READ32_OF_2048 || this._waitEvent.WaitEvent == EWaitEvent.EVENT_LOGIC_OUT_TRIG || this._waitEvent.WaitEvent == EWaitEvent.SHOT_END || this._waitEvent.WaitEvent == EWaitEvent.SCAN_END || this._waitEvent.WaitEvent == EWaitEvent.CMP_ERR || this._waitEvent.WaitEvent == EWaitEvent.VECT_ANY_CMP_ERR || this._waitEvent.WaitEvent == EWaitEvent.IO_FREEZE || this._waitEvent.WaitEvent == EWaitEvent.SCAN_OUT || this._waitEvent.WaitEvent == EWaitEvent.UART_MSG)
                {
                    return string.Concat("Wait ", this._waitEvent.NbCharacters, " Events: ", this._waitEvent.WaitEvent);
                }

                return "Wait Event: " + this._waitEvent.WaitEvent;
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
            // Maps each enum member's display name to its boxed value for the combo box.
            // ToDictionary throws if two members share a display name.
            var test = Enum.GetValues(typeof(EWaitEvent)).Cast<EWaitEvent>().ToDictionary(t => EnumTypeConverter.GetDisplayName(t), t => (object)t);

            var propertyField = new ComboBoxPropertyField("Event", "Wait event", PropertyHelper<CSeqWaitEvent>.GetProperty(t => t.EventValue), this)
            {
                PossibleValues = test,
                DefaultValue = EnumTypeConverter.GetDisplayName(this.EventValue)
            };

            // The field is kept in a member so that EventValue can toggle it later. Each call
            // creates a new field and drops the previous reference, and its bounds come from the
            // parameter's NbCharactersMin and NbCharactersMax.
            this._nbCharacterField = new NumericUpDownField("Number Of Characters", "Defines the number of characters", PropertyHelper<CSeqWaitEvent>.GetProperty(t => t.WaitEvent.NbCharacters), FieldType.NumericUpDown, this.WaitEvent.NbCharactersMin, this.WaitEvent.NbCharactersMax, this, this.WaitEvent);
            // Applies the enabled state for the event that is already selected when the fields are
            // first built.
            this.EnableNbCharField();

            return new List<PropertyField> { propertyField, this._nbCharacterField };
        }

        /// <summary>
        /// The enable nb char field.
        /// </summary>
        private void EnableNbCharField()
        {
            // EventValue can be set before GetProperties has created the field, for example while
            // the command is being loaded. In that case there is nothing to update.
            if (this._nbCharacterField == null)
            {
                return;
            }

            // The field is enabled only for the fourteen counted events. UNKNOWN and every other
            // value disable it.
            if (this.WaitEvent.WaitEvent == EWaitEvent.UNKNOWN || (this.WaitEvent.WaitEvent != EWaitEvent.MASK_BUF_LOOP && this.WaitEvent.WaitEvent != EWaitEvent.MASK_BUF_LOOP_VALUE && this.WaitEvent.WaitEvent != EWaitEvent.MASK_BUF_LOOP_ADDR && this.WaitEvent.WaitEvent != EWaitEvent.MASK_BUF_LOOP_ALT && this.WaitEvent.WaitEvent != EWaitEvent.READ32_OF_1024 && this.WaitEvent.WaitEvent != EWaitEvent.READ32_OF_2048 && this.WaitEvent.WaitEvent != EWaitEvent.EVENT_LOGIC_OUT_TRIG && this.WaitEvent.WaitEvent != EWaitEvent.SHOT_END && this.WaitEvent.WaitEvent != EWaitEvent.SCAN_END && this.WaitEvent.WaitEvent != EWaitEvent.CMP_ERR && this.WaitEvent.WaitEvent != EWaitEvent.VECT_ANY_CMP_ERR && this.WaitEvent.WaitEvent != EWaitEvent.IO_FREEZE && this.WaitEvent.WaitEvent != EWaitEvent.SCAN_OUT && this.WaitEvent.WaitEvent != EWaitEvent.UART_MSG))
            {
                this._nbCharacterField.Enable = false;
            }
            else
            {
                this._nbCharacterField.Enable = true;
            }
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
            // Delegates to the base overload with the WAIT_EVENT action code.
            return this.Exists(coupler, ESeqAction.WAIT_EVENT);
        }

        /// <summary>
        ///   Gets the command description.
        /// </summary>
        /// <value> The description. </value>
        public override string ToolTipText
        {
            get
            {
                return "Wait event";
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Wait event";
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
            var seqAct = new CSeqWaitEvent();
            // The settings are copied into the clone's own CWaitEvent from its constructor, so the
            // clone keeps its own subscription instead of holding this command's parameter object.
            seqAct.WaitEvent.Copy(this.WaitEvent);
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
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base call runs first; after it, only a false return from the native command
            // marks the result as failed.
            base.ExecuteNative(coupler, args, parent);

            if (!this.ExecuteNativeCommand(this._waitEvent, coupler, args, parent))
            {
                this.Result.Failed = true;
            }
        }
    }
}
