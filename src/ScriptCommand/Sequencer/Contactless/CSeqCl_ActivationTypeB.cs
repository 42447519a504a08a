/*
 * Defines a reader-sequencer script command that wraps one ClActivationTypeB action holding a Type
 * B polling command and an ATTRIB command. The action object is created once in the constructor,
 * subscribed to the base class's change handler, and never replaced. XML loading and cloning copy
 * values into it through the Activation setter. The two commands are edited as hex text fields,
 * and at run time the action goes to the base class's native execution, with the result marked
 * failed when that returns false.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.Interfaces;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Protocol.Sequencer;
using MPSDK.Protocol.Sequencer.Contactless.Action;

namespace LanraRa.ScriptCommand.Sequencer.Contactless
{
    [UsedImplicitly]
    public class CSeqCl_ActivationTypeB : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        /// <summary>
        /// Created once per instance and kept for its lifetime, so the PropertyChanged subscription
        /// made in the constructor stays on the object that is edited and executed.
        /// </summary>
        private readonly ClActivationTypeB _activation;
        public CSeqCl_ActivationTypeB()
            : this(false)
        {
        }

        private readonly string[] _arborescence = new[] { "Reader Sequencer", "Add (Action)", "Add Type B", "Activation Type B" };

        public CSeqCl_ActivationTypeB(bool onlySelect)
        {
            _activation = new ClActivationTypeB();
            _activation.PropertyChanged += parameter_PropertyChanged;
         }

        [XmlElement]
        public ClActivationTypeB Activation
        {
            get { return _activation; }
            // Copies the two command strings into the existing action instead of replacing it, so
            // the change subscription survives deserialization and cloning; a null value is
            // ignored and the current commands stay as they were.
            set
            {
                if (_activation is not null && value is not null)
                {
                    _activation.Attrib = value.Attrib;
                    _activation.RequestCommand = value.RequestCommand;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "        Activation Type B"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Polling Command = " + _activation.RequestCommand + " - ATTRIB command = " + _activation.Attrib; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both fields bind to nested paths under Activation and also receive the Activation
            // object itself, so edits target the strings inside _activation.
            StringTextBoxPropertyField requestCommandField = new StringTextBoxPropertyField("Polling Command", "Set the Type B polling command (REQB / WUPB). The CRC must not be added to the command.",
                                                                            PropertyHelper<CSeqCl_ActivationTypeB>.GetProperty(t => t.Activation.RequestCommand),
                                                                            FieldType.HexaStringTextBoxNoEye, 6, 6, this, Activation);

            StringTextBoxPropertyField attribField = new StringTextBoxPropertyField("ATTRIB Command", "Set the ATTRIB polling command. The PUPI can be set to any value (e.g. 00000000). The CRC must not be added to the command.",
                                                                            PropertyHelper<CSeqCl_ActivationTypeB>.GetProperty(t => t.Activation.Attrib),
                                                                            FieldType.HexaStringTextBox, 252, 18, this, Activation);
            return new List<PropertyField> { requestCommandField, attribField };
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ACTIVATION_CL_TYPE_B);
        }

        public override string ToolTipText
        {
            get { return "Send the REQB/WUPB command then the ATTRIB command."; }
        }

        public override string DescriptionText
        {
            get
            {
                return "Send the REQB/WUPB command then the ATTRIB command.\r\n" +
                       "This commands automatically handles the UID of the card. It can be used with cards using a dynamic PUPI.";
            }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // The intermediate copy matters only through the setter below, which moves its Attrib
            // and RequestCommand into the clone's own action object; nothing else that Copy sets
            // on newClone reaches the clone.
            var newClone = new ClActivationTypeB();

            newClone.Copy(Activation);

            var result = new CSeqCl_ActivationTypeB
            {
                Activation = newClone
            };

            return result;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // base.ExecuteNative runs first; only a false return from ExecuteNativeCommand sets
            // Result.Failed, and a true return leaves Result as the earlier steps left it.
            if (!ExecuteNativeCommand(_activation, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        /// <summary>
        /// Hands the wrapped action to the base class through this override, so base logic works on
        /// the same instance the property fields edit.
        /// </summary>
        protected override CSeqActionBase Action
        {
            get { return Activation; }
        }
    }
}
