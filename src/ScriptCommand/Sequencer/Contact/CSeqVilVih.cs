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
    /// The set Vil Vih command.
    /// </summary>
    public class CSeqVilVih : CSeqCommandBase
    {
        /// <summary>
        /// The _arborescence.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Parameter)", "Vil Vih" };

        /// <summary>
        /// The _vil vih.
        /// </summary>
        private CParameterVilVih _vilVih;

        /// <summary>
        /// Gets the Vil Vih.
        /// </summary>
        [XmlElement]
        public CParameterVilVih VilVih
        {
            get
            {
                // The parameter is created on first read so that commands built without data still
                // expose editable defaults; it is bound to the connected coupler when one exists,
                // otherwise a coupler-free instance is used.
                if (this._vilVih == null)
                {
                    this._vilVih = CScriptPlugin.Coupler != null ? new CParameterVilVih(CScriptPlugin.Coupler) : new CParameterVilVih();
                    // Subscribing here lets edits made through the property grid reach the
                    // command's change handling; each new instance must be wired exactly once.
                    this._vilVih.PropertyChanged += this.parameter_PropertyChanged;
                }

                return this._vilVih;
            }

            set
            {
                // When deserialization calls the setter before any read, the target is created
                // without the coupler, so limits may differ from an instance created by the
                // getter.
                if (this._vilVih == null)
                {
                    this._vilVih = new CParameterVilVih();
                    this._vilVih.PropertyChanged += this.parameter_PropertyChanged;
                }

                if (this._vilVih == null || value == null)
                {
                    return;
                }

                // Values are copied into the existing instance rather than replacing it, which
                // keeps the PropertyChanged subscription and any property fields bound to this
                // object valid.
                this._vilVih.VilValue = value.VilValue;
                this._vilVih.VihValue = value.VihValue;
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
                return "        Vil Vih";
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
                // Example: Vil 800 and Vih 2000 display as "Vil: 800 Vih: 2000 mV".
                return string.Concat("Vil: ", this.VilVih.VilValue, " Vih: ", this.VilVih.VihValue, " mV");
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
            // Both fields edit the shared parameter object directly; their bounds are read once
            // from its Vil and Vih limits when the fields are built.
            var vilField = new NumericUpDownField(
                "Vil",
                this.DescriptionText,
                PropertyHelper<CSeqVilVih>.GetProperty(t => t.VilVih.VilValue),
                FieldType.NumericUpDown,
                this.VilVih.VilMini,
                this.VilVih.VilMaxi,
                this,
                this.VilVih) { Unit = CMeasureUnitValues.Millivolt };

            var vihField = new NumericUpDownField(
                "Vih",
                this.DescriptionText,
                PropertyHelper<CSeqVilVih>.GetProperty(t => t.VilVih.VihValue),
                FieldType.NumericUpDown,
                this.VilVih.VihMini,
                this.VilVih.VihMaxi,
                this,
                this.VilVih) { Unit = CMeasureUnitValues.Millivolt };
            return new List<PropertyField> { vilField, vihField };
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
            return this.Exists(coupler, ESeqAction.VIL_VIH);
        }

        /// <summary>
        ///   Gets the command description.
        /// </summary>
        /// <value> The description. </value>
        public override string ToolTipText
        {
            get
            {
                return "Set Vil Vih  (on pin C7)";
            }
        }

        /// <summary>
        /// Gets the description text.
        /// </summary>
        public override string DescriptionText
        {
            get
            {
                return "If C7 is below Vil, it will be seen as a low level, if above Vih, it will be seen as at high level. When between Vil and Vih, no state change will occur.";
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
            var seqAct = new CSeqVilVih();
            // Copy goes through the clone's own lazily created parameter, so the clone keeps its
            // own subscription instead of sharing this instance.
            seqAct.VilVih.Copy(this.VilVih);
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
            // The base step runs first; a false return from sending the parameter marks the result
            // as failed rather than throwing.
            base.ExecuteNative(coupler, args, parent);

            if (!this.ExecuteNativeCommand(this.VilVih, coupler, args, parent))
            {
                this.Result.Failed = true;
            }
        }
    }
}
