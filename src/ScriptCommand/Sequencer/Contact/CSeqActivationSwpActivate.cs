/*
 * Wraps one sequencer action whose description text says it forces the SWP signal high, and
 * exposes it to the script editor with no editable parameters. The action object is built lazily
 * on first read of ActivationSwpActivate, so serialization, execution and the Exists check all
 * depend on that getter. Execution runs the base step first, then passes the action to
 * ExecuteNativeCommand and marks the result failed when that returns false.
 */
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqActivationSwpActivate : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Activation)", "SWP IO Activate" };
        #region "Properties"
        private CActivationSwpActivate _activationSwpActivate;

        /// <summary>
        /// Built on first read with the plugin's current coupler when one is set, otherwise with
        /// the parameterless constructor, and subscribed to parameter_PropertyChanged so its edits
        /// reach the base class. The setter accepts a non-null value only once the backing object
        /// exists.
        /// </summary>
        [XmlElement] public CActivationSwpActivate ActivationSwpActivate
        {
            get
            {
                if (_activationSwpActivate == null)
                {
                    _activationSwpActivate = CScriptPlugin.Coupler != null ? new CActivationSwpActivate(CScriptPlugin.Coupler) : new CActivationSwpActivate();
                    _activationSwpActivate.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationSwpActivate;
            }
            set
            {
                if (_activationSwpActivate != null && value != null)
                {
                    _activationSwpActivate = value;
                }
            }
        }

        #endregion
        #region "Overrides"

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        SWP IO Activate"; }
        }
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "SWP Activate";
            }
        }
        public override bool Exists(ICoupler coupler)
        {
           // Passes the SwpActivate action kind to the base Exists overload.
           return Exists(coupler, ESeqAction.SwpActivate);
        }
        public override string ToolTipText
        {
            get { return "SWP Activate"; }
        }

        public override string DescriptionText { get { return "Force the SWP signal to high state."; } }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        /// <summary>
        /// Only the name is carried over; the clone builds its own action object when it is first
        /// read.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqActivationSwpActivate
            {
                Name = Name,
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            if (!ExecuteNativeCommand(ActivationSwpActivate,coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
