/*
 * Wraps a single RF field reset action, which switches the field off for a set duration in µs and
 * then back on. The one CClRfFieldReset instance holds the duration, is edited directly through a
 * numeric field bounded by its own Mini and Maxi, and is the object sent to the coupler at
 * execution.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    public class CSeqCl_RfReset : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Created once in the constructor, bound to the coupler when one exists. It is never
        /// replaced, so its PropertyChanged subscription stays valid.
        /// </summary>
        private readonly CClRfFieldReset _fieldReset;
        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Common", "RF Field Reset (deprecated)" };

        public CSeqCl_RfReset()
        {
            if (CScriptPlugin.Coupler != null)
            {
                _fieldReset = new CClRfFieldReset(CScriptPlugin.Coupler);
            }
            else
            {
                _fieldReset = new CClRfFieldReset();
            }

            _fieldReset.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CClRfFieldReset FieldReset
        {
            get
            {
                return _fieldReset;
            }
            // Only ParameterValue is copied into the existing object. A null value, or a missing
            // instance, is ignored.
            set
            {
                if (_fieldReset != null && value != null)
                {
                    _fieldReset.ParameterValue = value.ParameterValue;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return @"        RF Field Reset (deprecated)"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "RF Field Reset: " + _fieldReset.ParameterValue + " µs";
            }
        }

        /// <summary>
        /// The field is bound straight to FieldReset.ParameterValue and receives FieldReset as its
        /// target. Its range comes from the action's own Mini and Maxi, so the limits follow the
        /// coupler that created it.
        /// </summary>
        public override IEnumerable<PropertyField> GetProperties()
        {
            var fieldReset = new NumericUpDownField(
                @"Duration",
                @"Switch off the RF field during an user defined duration, then switch on the RF field.
Note: this command is deprecated. Prefer use the ""RF Field Reset test"" command to a better accuracy and feature.",
                PropertyHelper<CSeqCl_RfReset>.GetProperty(t => t.FieldReset.ParameterValue),
                FieldType.NumericUpDown,
                FieldReset.Mini,
                FieldReset.Maxi,
                this,
                FieldReset) { Unit = "µs" };

            return new List<PropertyField> { fieldReset };
        }

        /// <summary>
        /// Offered only on couplers that support the RF field reset action.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.RfFieldReset);
        }

        public override string ToolTipText
        {
            get { return "Program a RF Field Reset during a precise duration."; }
        }

        public override string DescriptionText
        {
            get
            {
                return @"Switch off the RF field during an user defined duration, then switch on the RF field.
Note: this command is deprecated. Prefer use the ""RF Field Reset test"" command to a better accuracy and feature.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The new instance builds its own action in the constructor, and Copy then brings over
            // this step's settings.
            CSeqCl_RfReset retValue = new CSeqCl_RfReset();
            retValue.FieldReset.Copy(FieldReset);
            return retValue;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A failed send marks the result as failed and raises nothing further.
            if (!ExecuteNativeCommand(_fieldReset, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
