/*
 * Defines a sequencer script command that sends a frame plus an explicit CRC. Both are held as
 * strings in a CExchgSwpSendCrc that is built and subscribed in the constructor. Unlike the other
 * exchange commands, it has no wrapper property. The two property-grid fields bind straight to the
 * inner object's Characters and Crc, so changes reach the base through that object's
 * PropertyChanged. ExecuteNative hands the object to ExecuteNativeCommand and flags failure on a
 * false return.
 */
namespace LanraRa.ScriptCommand.Sequencer.Contact
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using LanraRa.BusinessObjects;
    using LanraRa.Interfaces;
    using LanraRa.ScriptCommand.Interfaces;
    using LanraRa.ScriptCommand.PropertyParameters;
    using MPSDK;
    using MPSDK.Protocol.Sequencer;

    public class CSeqExchgSwpSendCrc : CSeqCommandBase, IScriptSequence
    {
        private readonly CExchgSwpSendCrc _exchgSend;

        public CSeqExchgSwpSendCrc()
        {
            _exchgSend = new CExchgSwpSendCrc();
            _exchgSend.PropertyChanged += parameter_PropertyChanged;
        }

        [XmlElement]
        public CExchgSwpSendCrc Characters
        {
            get
            {
                return _exchgSend;
            }
            set
            {
                // Both strings are copied into the existing object, which keeps the subscription.
                // A null value leaves both unchanged.
                if (_exchgSend != null && value != null)
                {
                    _exchgSend.Characters = value.Characters;
                    _exchgSend.Crc = value.Crc;
                }
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "        Send SWP CRC";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Joins the raw strings with no formatting. For example, Characters "0102" and Crc
                // "ABCD" give "Characters to send: 0102 - CRC: ABCD".
                return "Characters to send: " + _exchgSend.Characters + " - CRC: " + _exchgSend.Crc;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The frame and CRC sizes are passed doubled, matching two hex digits per byte. The
            // lambdas reach into the Characters object, which is also handed to each field.
            var command = new StringTextBoxPropertyField(
                "Frame",
                "Hexadecimal value of the characters to be sent to the smart card over the SWP protocol. ",
                PropertyHelper<CSeqExchgSwpSendCrc>.GetProperty(t => t.Characters.Characters),
                FieldType.HexaStringTextBox,
                Characters.MaxFrameSize * 2,
                0,
                this,
                Characters);

            var crc = new StringTextBoxPropertyField(
               "CRC",
               "Defines the CRC to be sent",
               PropertyHelper<CSeqExchgSwpSendCrc>.GetProperty(t => t.Characters.Crc),
               FieldType.HexaStringTextBox,
               Characters.MaxCrcSize * 2,
               0,
               this,
               Characters);

            return new List<PropertyField>
            {
                command,
                crc
            };
        }

        public override bool Exists(ICoupler coupler)
        {
            // Availability depends only on whether the coupler supports
            // ESeqAction.ExchgSwpSendSwpCrcData.
            bool existsCmd = Exists(coupler, ESeqAction.ExchgSwpSendSwpCrcData);
            return existsCmd;
        }

        public override string ToolTipText
        {
            get
            {
                return "Send ISO data";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Send characters to the smart card over the SWP protocol.\nNote that the sequencer cannot send more than 4 SWP frames in the same sequence.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CSeqExchgSwpSendCrc();

            // Copy fills the clone's own inner object rather than sharing this one.
            command.Characters.Copy(Characters);

            return command;
        }

        public override void ExecuteNative(
            ICoupler coupler,
            ScriptCommandArgs args,
            INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            // A false return marks Result as failed; success leaves Result unchanged.
            if (!ExecuteNativeCommand(_exchgSend, coupler, args, parent))
            {
                Result.Failed = true;
            }
        }

        /// <summary>
        /// This path has four levels, one more than the other exchange commands, and places the
        /// command under an SWP group.
        /// </summary>
        private readonly string[] _arborescence =
        {
            "Sequencer",
            "Add (Exchange Data)",
            "SWP",
            "Send SWP CRC"
        };
    }
}
