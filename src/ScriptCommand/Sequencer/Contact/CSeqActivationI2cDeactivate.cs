/*
 * Adds an I²C deactivate action to the open sequence. Its CActivationI2cDeactivate object is
 * created on first access, using CScriptPlugin.Coupler when one is set, and its PropertyChanged is
 * routed to parameter_PropertyChanged. With no editable values, the summary text is fixed.
 * Execution hands the object to ExecuteNativeCommand and marks the result failed on a false
 * return.
 */
using System.Xml.Serialization;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Action;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.Interfaces;

namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    public class CSeqActivationI2cDeactivate : CSeqCommandBase, IScriptSequence
    {
        private readonly string[] _arborescence = { "Sequencer", "Add (Activation)", "I²C Deactivate" };
        private CActivationI2cDeactivate _activationI2CDeactivate;

        #region Properties

        [XmlElement]
        public CActivationI2cDeactivate ActivationI2cDeactivate
        {
            get
            {
                if (_activationI2CDeactivate == null)
                {
                    // Chooses the coupler-aware constructor only when a coupler is set at the
                    // moment of first access.
                    _activationI2CDeactivate = CScriptPlugin.Coupler != null ? new CActivationI2cDeactivate(CScriptPlugin.Coupler) : new CActivationI2cDeactivate();
                    _activationI2CDeactivate.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationI2CDeactivate;
            }
            set
            {
                // A non-null value replaces the stored object outright, but only once an object
                // already exists; a null value is ignored.
                if (_activationI2CDeactivate == null || value == null)
                    return;
                _activationI2CDeactivate = value;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        I²C Deactivate";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "I²C Deactivate";
            }
        }

        #endregion

        #region IScriptCommandBase Members

        public override bool Exists(ICoupler coupler)
        {
            // Supported only when the coupler offers the ActivationI2CDeactive sequence action.
            return Exists(coupler, ESeqAction.ActivationI2CDeactive);
        }

        public override string ToolTipText
        {
            get
            {
                return "I²C Deactivate";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Force the I²C signals to low state.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }
        #endregion

        public override IScriptCommand CloneWithSameArgs()
        {
            // Only Name is carried over; the clone's action object is built afresh on first
            // access.
            var clone = new CSeqActivationI2cDeactivate
            {
                Name =  Name
            };
            return clone;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Reading the property here creates the action object if nothing has accessed it
            // before.
            if (!ExecuteNativeCommand(ActivationI2cDeactivate, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
