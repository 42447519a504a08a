/*
 * Adds an I²C activate action to the open sequence. Its CActivationI2cActivate object is created
 * on first access, using CScriptPlugin.Coupler when one is set, and its PropertyChanged is routed
 * to parameter_PropertyChanged. The command exposes no editable values, so its summary text is
 * fixed. Execution hands the object to ExecuteNativeCommand and marks the result failed on a false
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
    public class CSeqActivationI2cActivate : CSeqCommandBase, IScriptSequence
    {
        private CActivationI2cActivate _activationI2CActivate;
        private readonly string[] _arborescence = { "Sequencer", "Add (Activation)", "I²C Activate" };

        #region Properties

        [XmlElement]
        public CActivationI2cActivate ActivationI2CActivate
        {
            get
            {
                if (_activationI2CActivate == null)
                {
                    // Chooses the coupler-aware constructor only when a coupler is set at the
                    // moment of first access.
                    _activationI2CActivate = CScriptPlugin.Coupler != null ? new CActivationI2cActivate(CScriptPlugin.Coupler) : new CActivationI2cActivate();
                    _activationI2CActivate.PropertyChanged += parameter_PropertyChanged;
                }
                return _activationI2CActivate;
            }
            set
            {
                // Unlike the ISO activation commands, a non-null value replaces the stored object
                // outright, but only once an object already exists. A null value is ignored.
                if (_activationI2CActivate == null || value == null)
                    return;
                _activationI2CActivate = value;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        I²C Activate";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "I²C Activate";
            }
        }

        #endregion

        #region IScriptCommandBase Members

        public override bool Exists(ICoupler coupler)
        {
            // Supported only when the coupler offers the ActivationI2CActivate sequence action.
            return Exists(coupler, ESeqAction.ActivationI2CActivate);
        }

        public override string ToolTipText
        {
            get
            {
                return "I²C Activate";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Force the I²C signals to pullup state.";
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
            var clone = new CSeqActivationI2cActivate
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
            if (!ExecuteNativeCommand(ActivationI2CActivate, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }
    }
}
