/*
 * A sequencer command that sets the pull-up resistance on contact C7. The CParameterPullUpIO is
 * created lazily on first access, and both the getter and the setter subscribe its PropertyChanged
 * to parameter_PropertyChanged. The editor's minimum, maximum and step are read from that object,
 * so they depend on which constructor built it. Execution forwards the parameter to
 * ExecuteNativeCommand and marks Result.Failed on a false return.
 */
using System.Collections.Generic;
using LanraRa.BusinessObjects;
using LanraRa.Resources.Collections;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CseqPullUp : CSeqCommandBase
    {
        private CParameterPullUpIO _pullUp;
        readonly string[] _arborescence = { "Sequencer", "Add (Parameter)", "Pull-Up" };

        [System.Xml.Serialization.XmlElement]
        public CParameterPullUpIO PullUp
        {
            get
            {
                // The first read from any member creates the object, using the coupler-bound
                // constructor when CScriptPlugin.Coupler is set.
                if (_pullUp == null)
                {
                    _pullUp = CScriptPlugin.Coupler != null ? new CParameterPullUpIO(CScriptPlugin.Coupler) : new CParameterPullUpIO();
                    _pullUp.PropertyChanged += parameter_PropertyChanged;
                }
                return _pullUp;
            }
            set
            {
                if (_pullUp == null)
                {
                    // When the setter runs before any read, the object is built with the
                    // parameterless constructor, whether or not a coupler is present.
                    _pullUp = new CParameterPullUpIO();
                    _pullUp.PropertyChanged += parameter_PropertyChanged;
                }

                // _pullUp is already non-null here, so only a null value skips the copy.
                if (_pullUp != null && value != null)
                {
                    // Only ParameterValue is copied, and the existing object and its subscription
                    // are kept.
                    _pullUp.ParameterValue = value.ParameterValue;
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string DefaultName
        {
            get { return "        Pull-Up"; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public override string InParameter
        {
            // Reading through PullUp creates the object if needed; a value of 20000 gives "20000
            // Ω".
            get { return PullUp.ParameterValue + " Ω"; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Bounds and step come from PullUp.Mini, PullUp.Maxi and PullUp.Step, and the
            // parameter object is the edited target.
            var numericUpDownField = new NumericUpDownField("Pull Up",
                    DescriptionText,
                    PropertyHelper<CseqPullUp>.GetProperty(t => t.PullUp.ParameterValue),
                    FieldType.NumericUpDown, PullUp.Mini,
                    PullUp.Maxi, this, PullUp)
            {
                Step = PullUp.Step,
                Unit = CMeasureUnitValues.Ohms
            };
            return new List<PropertyField> { numericUpDownField };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.CSeqActionProtocolSetPullUp);
        }

        public override string ToolTipText
        {
            get { return "Set Pull up (on pin C7)"; }
        }

        public override string DescriptionText
        {
            get { return "Value of the pull-up resistor applied to contact C7(I/O)"; }
        }

        public override string[] Arborescence
        {
            get { return this._arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var cloned = new CseqPullUp();
            // Reading cloned.PullUp creates the clone's own parameter before Copy fills it.
            cloned.PullUp.Copy(PullUp);
            return cloned;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Goes through the getter, so the object exists even when the command was never
            // edited.
            if (!ExecuteNativeCommand(PullUp, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
