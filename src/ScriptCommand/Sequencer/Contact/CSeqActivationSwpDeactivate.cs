/*
 * Wraps one sequencer action whose description text says it drives the SWP signal low, with no
 * parameters the user can edit. ActivationSwpDeactivate creates the action on first read, and
 * every later use goes through that getter, including execution. ExecuteNative runs the base step,
 * then sends the action through ExecuteNativeCommand and sets Result.Failed when that call reports
 * false.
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
    public class CSeqActivationSwpDeactivate : CSeqCommandBase, IScriptCommand, IScriptSequence
    {
        private readonly string[] _arborescence = new[] { "Sequencer", "Add (Activation)", "SWP IO Deactivate" };
        #region "Properties"

        private CActivationSwpDeactivate _activationSwpDeactivate;

        /// <summary>
        /// The first read builds the object from the plugin's coupler if one is set, or with the
        /// parameterless constructor if not, and hooks parameter_PropertyChanged. A null value, or
        /// any value assigned before the object exists, is ignored by the setter.
        /// </summary>
        [XmlElement] public CActivationSwpDeactivate ActivationSwpDeactivate
        {
            get
            {
                if (_activationSwpDeactivate == null)
                {
                    _activationSwpDeactivate = CScriptPlugin.Coupler != null ? new CActivationSwpDeactivate(CScriptPlugin.Coupler) : new CActivationSwpDeactivate();
                    _activationSwpDeactivate.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationSwpDeactivate;
            }
            set
            {
                if (_activationSwpDeactivate != null && value != null)
                {
                    _activationSwpDeactivate = value;
                }
            }
        }

        #endregion
        #region "Overrides"

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        SWP IO Deactivate"; }
        }
        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "SWP Deactivate";
            }
        }
        public override bool Exists(ICoupler coupler)
        {
            // Uses the SwpDeactivate action kind for the base Exists overload.
            return Exists(coupler, ESeqAction.SwpDeactivate);
        }
        public override string ToolTipText
        {
            get { return "SWP Deactivate"; }
        }

        public override string DescriptionText { get { return "Force the SWP signal to low state."; } }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }
        /// <summary>
        /// Copies just the name, so the clone gets a fresh default action on first access.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            var clone = new CSeqActivationSwpDeactivate
            {
                Name = Name,
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Reading the property here ensures an action object exists even if nothing touched it
            // before.
            if (!ExecuteNativeCommand(ActivationSwpDeactivate, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        #endregion
    }
}
