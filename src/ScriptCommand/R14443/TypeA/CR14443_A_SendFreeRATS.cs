/*
 * Defines the Type A command that sends a user-built RATS frame and checks the returned ATS.
 * HexFrame and Size (counted in bytes, as InParameter shows) go to SendFreeRATS on the Type A
 * protocol interface, and the reply is logged as the ATS. When OutSize is nonzero, the reply must
 * match OutHexFrame or the command throws. CID and FSD are serialised settings whose setters
 * announce description changes. FsdValue exposes the frame-size enum held inside FSD without
 * serialising it separately.
 */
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
using System.Collections.Generic;
using MPSDK.SmartCard.P14443_3;

namespace LanraRa.ScriptCommand.R14443.TypeA
{
    public class CR14443_A_SendFreeRATS : CSendCommand, IScriptCommand
    {
        /// <summary>
        /// Backing field for CID; it starts at 0.
        /// </summary>
        private int _cid;

        [XmlElement]
        public int CID
        {
            get
            {
                return _cid;
            }
            set
            {
                // The change event fires only when the value actually differs.
                if (_cid != value)
                {
                    _cid = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public CMaxiFrameSize FSD
        {
            get
            {
                return _fsd;
            }
            set
            {
                // Compares with != on CMaxiFrameSize, so what counts as a change depends on how
                // that type defines equality.
                if (_fsd != value)
                {
                    _fsd = value;
                    OnUserInterfaceDescriptionChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Not serialised on its own; its value is saved through the FSD element. The setter writes
        /// into the current _fsd object and raises no change event. Both accessors need FSD to be
        /// non-null.
        /// </summary>
        [XmlIgnore]
        public EMaxiFrameSize FsdValue
        {
            get
            {
                return _fsd.MaxiFrameSize;
            }
            set
            {
                _fsd.MaxiFrameSize = value;
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeACommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "ISO14443    ".Trim() + " Type A:Send RATS";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                // Size here counts bytes, unlike the bit count used by the exchange command.
                return "Bytes Nb: " + Size + " - Command: " + HexFrame;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                return "Bytes Nb: " + OutSize + " - Command: " + OutHexFrame;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            List<PropertyField> result = new List<PropertyField>
                                             {
                                                 new CustomPropertyField(BuildInterface(), this)
                                             };
            return result;
        }

        /// <summary>
        /// Virtual, so a subclass can return a different view model.
        /// </summary>
        internal virtual FreeRATSPropertyViewModel BuildInterface()
        {
            return new FreeRATSPropertyViewModel(this);
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IR14443_TypeA protocolInterface = coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA) as IR14443_TypeA;
            return protocolInterface != null;
        }

        public override string ToolTipText
        {
            get
            {
                return "Send Request Answer To Select command";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "This command must be send in order to get the Answer To Select of the card.";
            }
        }

        private readonly string[] _arborescence = new[] { "ISO14443    ", "Type A", "Send RATS" };
        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the frame fields together with CID and FSD. The setters raise change events
            // on the new object wherever a value differs from its default.
            CR14443_A_SendFreeRATS command = new CR14443_A_SendFreeRATS
                             {
                                 Name = Name,
                                 ExpectedReturnCode = ExpectedReturnCode,
                                 Size = Size,
                                 HexFrame = HexFrame,
                                 OutSize = OutSize,
                                 OutHexFrame = OutHexFrame,
                                 CID = CID,
                                 FSD = FSD
                             };

            return command;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            IR14443_TypeA contactLessBasedProtocol = (IR14443_TypeA)coupler.GetProtocolInterface(EProtocolInterface.R14443_TypeA);

            // Size comes before the frame in this call. The reply is a CFrame whose default
            // ToString is used both for the log and for the comparison.
            MPSDK.SmartCard.CFrame response = contactLessBasedProtocol.SendFreeRATS(Size, HexFrame);
            Result.AppendLine(string.Format(" ATS: {0}", response));

            // An OutSize of 0 skips the check. Otherwise, a reply that does not match OutHexFrame
            // under EqualsWithChar with "xX" throws UnexpectedReturnedFrame.
            if (OutSize != 0 && !CStringTools.EqualsWithChar(OutHexFrame, response.ToString(), "xX", true))
            {
                throw new MPModel.Exceptions.CMPException(MPModel.Enums.EErrorCode.UnexpectedReturnedFrame);
            }
        }

        /// <summary>
        /// The starting frame size comes from CMaxiFrameSizeList.GetDefaultValue() and stays until
        /// the FSD setter replaces it.
        /// </summary>
        private CMaxiFrameSize _fsd = CMaxiFrameSizeList.GetDefaultValue();
    }
}
