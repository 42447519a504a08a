/*
 * Script command that sets how many R(NAK) frames the ISO14443 Type A protocol layer may send to
 * recover from a half-duplex communication error. A single count, defaulting to 3, is stored in
 * one field, serialized as an XML element and edited through one numeric property field.
 * ExecuteNative writes that count to the coupler's protocol interface. Exists offers the command
 * only on contactless couplers that report deselect and R(NAK) management.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MPModel.Exceptions;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPSDK;
using MPSDK.Coupler.CouplerType;
using MPSDK.Protocol;

namespace LanraRa.ScriptCommand.R14443
{
    public class CR14443_ProtocolNBRetransmission : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// Backing field for NbRetransmission; the parameterless constructor sets it to 3.
        /// </summary>
        private int _nbRetransmission;
        private readonly String[] _arborescence = new String[] { "ISO14443    ", "Error recovery: R(NAK)" };

        public CR14443_ProtocolNBRetransmission()
        {
            _nbRetransmission = 3;
        }

        /// <summary>
        /// Used by CloneWithSameArgs; because it does not chain to the default constructor, a null
        /// source leaves the count at 0 instead of 3.
        /// </summary>
        public CR14443_ProtocolNBRetransmission(CR14443_ProtocolNBRetransmission toClone)
        {
            if (toClone == null)
                return;
            // Assigning through the property raises the description-changed event unless the
            // copied count is 0.
            NbRetransmission = toClone.NbRetransmission;
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            // Produces "Contactless Common:Error recovery: R(NAK)".
            get { return "Contactless Common".Trim() + ":Error recovery: R(NAK)"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // A count of 3 shows as "Number of R(NAK) = 3".
                var returnString = "Number of R(NAK) = " + NbRetransmission;
                return returnString;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return String.Empty; }
        }

        public override string ToolTipText
        {
            get { return "Defines the number of the transmission of R(NAK) to be sent in order to recover a communication error defined in the half-duplex 14443-4 protocol"; }
        }

        public override string DescriptionText
        {
            get { return "Defines the number of the transmission of R(NAK) to be sent in order to recover a communication error defined in the half-duplex 14443-4 protocol(wrong CRC, no PICC answer, frame not compliant with the protocol, etc…).\r\nIf the number of retransmission is set to 0, no R(NAK) will be sent.\r\nThis command must be called after selection of the type of card as the command \"Force Card Type\" set the number of retransmission to 3."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        [XmlElement]
        public int NbRetransmission
        {
            get { return _nbRetransmission; }
            set
            {
                // Equal assignments are ignored, so the UI is notified only on a change; nothing
                // here clamps the value to the 0 to 5 editor range.
                if (_nbRetransmission != value)
                {
                    _nbRetransmission = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The numeric field bounds edits to 0 through 5 in steps of 1; the help text states
            // that 0 means no R(NAK) is sent.
            var nbRetransmissionProperty = new NumericUpDownField("Nb R(NAK)",
                "Defines the number of the transmission of R(NAK) to be sent in order to recover a communication error defined in the half-duplex 14443-4 protocol.\r\nIf the number of retransmission is set to 0, no R(NAK) will be sent.",
                PropertyHelper<CR14443_ProtocolNBRetransmission>.GetProperty(t => t.NbRetransmission),
                FieldType.NumericUpDown, 0, 5, this) { Step = 1 };
            return new List<PropertyField> { nbRetransmissionProperty };
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            var command = new CR14443_ProtocolNBRetransmission(this);
            return command;
        }

        public override bool Exists(ICoupler coupler)
        {
            // False for any coupler that is not a CouplerContactless or whose
            // DeselectAndRNakManagement flag is off.
            return (coupler is CouplerContactless) &&
                   (coupler as CouplerContactless).Protocol14443FeatureSupported.DeselectAndRNakManagement;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args,
                                          INativeCommandParent parent)
        {
            // The base step runs before the count is pushed, and the direct cast expects
            // GetProtocolInterface to return an IR14443_TypeA.
            base.ExecuteNative(coupler, args, parent);
            var protocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443TypeA);
            protocol.NbRetransmission = NbRetransmission;
        }
    }
}
