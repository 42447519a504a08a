/*
 * Script command for the reader sequencer that wraps a single ClReqbHltb action; per its
 * description, it sends a Type B REQB/WUPB polling command and then HLTB. The only user-editable
 * value is the polling command's hex string, which GetProperties binds to a six-character field.
 * The action object is created once per instance and kept: deserialization and cloning copy
 * RequestCommand into it rather than replacing it, so the PropertyChanged subscription made in the
 * constructor stays attached. Execution hands the action to the base class and marks the result
 * failed when that call returns false.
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
    public class CSeqCl_HaltStateTypeB : CSeqCl_CommandBase, IScriptCommand, IScriptSequence
    {
        private readonly ClReqbHltb _reqbHltb;

        public CSeqCl_HaltStateTypeB() : this(false) { }

        private readonly string[] _arborescence = { "Reader Sequencer", "Add (Action)", "Add Type B", "HALT state Type B" };

        /// <summary>
        /// Creates the action and subscribes parameter_PropertyChanged to it, so edits to the
        /// action reach the base class's handler.
        /// </summary>
        public CSeqCl_HaltStateTypeB(bool onlySelect)
        {
            _reqbHltb = new ClReqbHltb();
            _reqbHltb.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public ClReqbHltb ReqbHltb
        {
            get { return _reqbHltb; }
            // Keeps the existing instance and copies only RequestCommand from the incoming value;
            // a null value, or a null current instance, is ignored.
            set
            {
                if ((_reqbHltb != null) && (value != null))
                {
                    _reqbHltb.RequestCommand = value.RequestCommand;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName { get { return "        HALT state Type B"; } }

        [XmlIgnore]
        public override string InParameter { get { return "Polling Command = " + _reqbHltb.RequestCommand; } }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Minimum and maximum length are both 6, so the polling command must be exactly six
            // hex characters, entered without CRC.
            var hexaframe = new StringTextBoxPropertyField("Polling Command", // Name
                                                "Set the Type B polling command (REQB / WUPB). The CRC must not be added to the command.", // Description
                                                PropertyHelper<CSeqCl_HaltStateTypeB>.GetProperty(t => t.ReqbHltb.RequestCommand), // Reference to entity
                                                FieldType.HexaStringTextBoxNoEye,
                                                6,                                                  // Max 
                                                6,                                                  // Min
                                                this,                                               // Parent
                                                ReqbHltb);                                          // Self

            var fields = new List<PropertyField> { hexaframe };

            return fields;
        }

        public override bool Exists(ICoupler coupler)
        {
            return Exists(coupler, ESeqAction.ReqbHltb);
        }
        public override string ToolTipText { get { return "Send the REQB/WUPB command then the HLTB command."; } }
        public override string DescriptionText { get { return "Send the REQB/WUPB command then the HLTB command.\r\n" +
                                                              "This commands automatically handles the UID of the card. It can be used with cards using a dynamic PUPI."; } }
        public override string[] Arborescence { get { return _arborescence; } }
        
        public override IScriptCommand CloneWithSameArgs()
        {
            // Builds a copy of the action, then assigns it through ReqbHltb, whose setter copies
            // only RequestCommand into the clone's own action.
            var clone = new ClReqbHltb();
            clone.Copy(ReqbHltb);
            return new CSeqCl_HaltStateTypeB
            { 
                ReqbHltb = clone
            };
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // Runs after the base ExecuteNative; a false return from executing the action turns
            // into a failed result.
            if (!ExecuteNativeCommand(_reqbHltb, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        /// <summary>
        /// Exposes the same action object to the base class as its generic sequencer action.
        /// </summary>
        protected override CSeqActionBase Action
        {
            get { return ReqbHltb; }
        }
    }
}
