namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using LanraRa.Resources.Collections;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;

    using MPSDK;
    using MPSDK.Protocol.Sequencer;
    using MPSDK.Protocol.Sequencer.Action;

    /// <summary>
    /// The set Vol Voh command.
    /// </summary>
    public class CSeqVolVoh : CSeqCommandBase
    {
        /// <summary>
        /// The _arborescence.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Parameter)", "Vol Voh" };

        /// <summary>
        /// The _vol voh.
        /// </summary>
        private CParameterVolVoh _volVoh;

        /// <summary>
        /// Gets the Vol Voh.
        /// </summary>
        [XmlElement]
        public CParameterVolVoh VolVoh
        {
            get
            {
                if (this._volVoh == null)
                {
                    // Created on first read, bound to the connected coupler when one exists, and
                    // subscribed once so edits raise change handling.
                    this._volVoh = CScriptPlugin.Coupler != null ? new CParameterVolVoh(CScriptPlugin.Coupler) : new CParameterVolVoh();
                    this._volVoh.PropertyChanged += this.parameter_PropertyChanged;
                }

                return this._volVoh;
            }

            set
            {
                // A deserialization write before any read creates the parameter without the
                // coupler, so its limits can differ from the getter's instance.
                if (this._volVoh == null)
                {
                    this._volVoh = new CParameterVolVoh();
                    this._volVoh.PropertyChanged += this.parameter_PropertyChanged;
                }

                if (this._volVoh == null || value == null)
                {
                    return;
                }

                // Copying values keeps the existing instance, its PropertyChanged subscription and
                // any bound fields intact; a null value changes nothing.
                this._volVoh.VolValue = value.VolValue;
                this._volVoh.VohValue = value.VohValue;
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
                return "        Vol Voh";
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
                // Example: Vol 400 and Voh 2400 display as "Vol: 400 Voh: 2400 mV".
                return string.Concat("Vol: ", this.VolVoh.VolValue, " Voh: ", this.VolVoh.VohValue, " mV");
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
            var volDescription = "Set the value of the output low votage in mV.";
            var vohDescription = "Set the value of the output high voltage in mV.";

            // Field bounds come from the parameter's Vol and Voh limits at the moment the fields
            // are built.
            var volField = new NumericUpDownField(
                "Vol",
                volDescription,
                PropertyHelper<CSeqVolVoh>.GetProperty(t => t.VolVoh.VolValue),
                FieldType.NumericUpDown,
                this.VolVoh.VolMini,
                this.VolVoh.VolMaxi,
                this,
                this.VolVoh) { Unit = CMeasureUnitValues.Millivolt };

            var vohField = new NumericUpDownField(
                "Voh",
                vohDescription,
                PropertyHelper<CSeqVolVoh>.GetProperty(t => t.VolVoh.VohValue),
                FieldType.NumericUpDown,
                this.VolVoh.VohMini,
                this.VolVoh.VohMaxi,
                this,
                this.VolVoh) { Unit = CMeasureUnitValues.Millivolt };
            return new List<PropertyField> { volField, vohField };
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
            return this.Exists(coupler, ESeqAction.VOL_VOH);
        }

        /// <summary>
        ///   Gets the command description.
        /// </summary>
        /// <value> The description. </value>
        public override string ToolTipText
        {
            get
            {
                return "Set Vol Voh  (on pin C7)";
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "Set the value of the output low votage and the value of the output high voltage.";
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
            var seqAct = new CSeqVolVoh();
            // The clone's getter creates and subscribes its own parameter before the values are
            // copied into it.
            seqAct.VolVoh.Copy(this.VolVoh);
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
            // A false return from sending the parameter marks the result as failed.
            base.ExecuteNative(coupler, args, parent);

            if (!this.ExecuteNativeCommand(this.VolVoh, coupler, args, parent))
            {
                this.Result.Failed = true;
            }
        }
    }
}
