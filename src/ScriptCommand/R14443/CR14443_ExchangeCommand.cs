/*
 * Defines a script command that sends a raw contactless frame to the card through the coupler's
 * ISO 14443 Type A protocol interface and logs the two-part reply. The frame size is counted in
 * bits. Exists makes the command available only when the coupler has that interface. GetProperties
 * hands editing to a view model built by BuildInterface, and CloneWithSameArgs copies the frame
 * parameters into a new instance. ExecuteNative runs the base step, exchanges the frame and, when
 * an expected output size is set, compares the reply with OutHexFrame and throws on a mismatch.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Tools;

namespace LanraRa.ScriptCommand.R14443
{
    public class CR14443_ExchangeCommand : CSendCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path for the command; Arborescence returns this same array instance on every call.
        /// </summary>
        private readonly string[] _arborescence = new[] { "Contactless Common", "Exchange Command" };

        /// <summary>
        /// Size is counted in bits for this command, as the "Bits Nb" label in InParameter shows. A
        /// new command starts with the one-byte frame "00".
        /// </summary>
        public CR14443_ExchangeCommand()
        {
            IsBitSize = true;
            HexFrame = "00";
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                   {
                       new CustomPropertyField(BuildInterface(), this)
                   };
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                // Evaluates to "Contactless Common:Exchange Command".
                return "Contactless Common".Trim() + ":Exchange Command";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                return "Bits Nb: " + Size + " - Command: " + HexFrame;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return OutHexFrame;
            }
        }

        [XmlIgnore]
        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different view model. Setting FrameLengthDisabled to
        /// false keeps the frame length editable.
        /// </summary>
        internal virtual ExchangePropertyViewModel BuildInterface()
        {
            return new ExchangePropertyViewModel(this) { FrameLengthDisabled = false };
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessCommand;
            }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // The coupler must return a Type A interface that is a CR14443_TypeA instance. A null
            // coupler, or any other object, gives false.
            CR14443_TypeA protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA) as CR14443_TypeA;
            return protocolInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Exchange Command";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "This API is a low level one. It can be useful if you want to manage your " +
                       "own frame and develop, for example, specific protocols or commands.\n" +
                       "This command will use the card type of the previous executed command.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        /// <summary>
        /// Copies every frame field plus CurrentCRC and ScriptCommandType. The result is always a
        /// CR14443_ExchangeCommand, even when this is called on a subclass.
        /// </summary>
        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_ExchangeCommand command = new CR14443_ExchangeCommand
                                         {
                                             Name = Name,
                                             ExpectedReturnCode = ExpectedReturnCode,
                                             HexFrame = HexFrame,
                                             OutHexFrame = OutHexFrame,
                                             OutSize = OutSize,
                                             Size = Size,
                                             CurrentCRC = CurrentCRC,
                                             ScriptCommandType = ScriptCommandType
                                         };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            // The base step runs before any frame is sent.
            base.ExecuteNative(coupler, args, parent);

            IR14443_TypeA contactLessBasedProtocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);

            // Size comes before the frame in this call. The reply must hold at least two strings:
            // both are logged, and the second is treated as the received frame.
            string[] response = contactLessBasedProtocol.ExchangeCommand(Size, HexFrame);
            Result.AppendLine(string.Format("{0} {1}", response[0], response[1]));
            // An OutSize of 0 turns the check off, so any reply passes. Otherwise, a reply that
            // CStringTools.EqualsWithChar does not match with OutHexFrame (using "xX" and true as
            // its extra arguments) ends the command with UnexpectedReturnedFrame. The log line has
            // already been written by then.
            if (OutSize != 0 && !CStringTools.EqualsWithChar(OutHexFrame, response[1], "xX", true))
            {
                throw new MPModel.Exceptions.CMPException(MPModel.Enums.EErrorCode.UnexpectedReturnedFrame);
            }
        }
    }
}
