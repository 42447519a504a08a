/*
 * Defines the sequencer command that applies a Vcc value in millivolts, held in a CParameterVcc.
 * Unlike the other commands, the payload is created lazily by whichever accessor of Vcc runs
 * first, and the constructor does not create it. The getter binds the payload to the coupler when
 * one exists, while the setter does not. Editing, display, cloning and execution all go through
 * the Vcc property, so they never see a null payload.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqVcc : CSeqCommandBase
    {
        private CParameterVcc _vcc;
        private readonly string[] _arborescence = { "Sequencer", "Add (Parameter)", "Vcc" };

        [XmlElement]
        public CParameterVcc Vcc
        {
            // Creates the payload on first access, using the coupler-bound constructor when
            // CScriptPlugin.Coupler is set. It subscribes once, because later calls find _vcc
            // already set.
            get
            {
                if (_vcc == null)
                {
                    _vcc = CScriptPlugin.Coupler != null ? new CParameterVcc(CScriptPlugin.Coupler) : new CParameterVcc();
                    _vcc.PropertyChanged += parameter_PropertyChanged;
                }
                return _vcc;
            }
            // When deserialization assigns Vcc before any read, this branch creates the payload
            // without the coupler and then copies only ParameterValue into it. A null value leaves
            // the payload at its defaults.
            set
            {
                // This is an ugly fix to ensure that scripts are loaded
                if (_vcc == null)
                {
                    _vcc = new CParameterVcc();
                    _vcc.PropertyChanged += parameter_PropertyChanged;
                }

                if (_vcc != null && value != null)
                {
                    _vcc.ParameterValue = value.ParameterValue;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return ("        Vcc");
            }
        }      

        /// <summary>
        /// Appends the CMeasureUnitValues.Millivolt text directly after the number with no
        /// separator.
        /// </summary>
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return (Vcc.ParameterValue + CMeasureUnitValues.Millivolt);
            }
        }

        /// <summary>
        /// The range comes from Vcc.Mini and Vcc.Maxi, and Vcc is the target object, so edits go to
        /// the payload.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var vccField = new NumericUpDownField("Vcc", DescriptionText, PropertyHelper<CSeqVcc>.GetProperty(t => t.Vcc.ParameterValue), FieldType.NumericUpDown, Vcc.Mini, Vcc.Maxi, this, Vcc) { Unit = CMeasureUnitValues.Millivolt };
 
            return (new List<PropertyField> { vccField });
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.PARAM_VCC);
        }

        public override string ToolTipText
        {
            get
            {
                return ("Set Vcc (on pin C1)");
            }
        }

        public override string DescriptionText
        {
            get
            {
                return ("The value defined for VCC is applied. If C1 is already switched on, the new value is applied to the chip.");
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var copy = new CSeqVcc();
            copy.Vcc.Copy(Vcc);
            return (copy);
        }

        /// <summary>
        /// Passes the Vcc property rather than _vcc, which creates the payload if nothing has read
        /// it yet. A false return from the coupler call sets Result.Failed.
        /// </summary>
        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Execute the command via the coupler
            if (!ExecuteNativeCommand(Vcc, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
