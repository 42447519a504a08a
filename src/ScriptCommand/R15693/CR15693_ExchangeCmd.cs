/*
 * Sends a user-entered hex frame to an ISO15693 vicinity card through the coupler's IR15693
 * interface and can check the reply against an expected frame. The command is edited through a
 * single custom property field backed by a SendFramePropertyViewModel. Exists offers the command
 * only on couplers that expose that interface. ExecuteNative runs the base send logic first, then
 * exchanges HexFrame and Size and logs the returned byte count and data to Result. When an
 * expected output is set and the data does not match, it throws a CMPException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using MPSDK.Protocol;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK.Tools;
using MPModel.Enums;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.R15693
{
    public class CR15693_ExchangeCmd : CSendCommand, IScriptCommand
    {
        /// <summary>
        /// Menu path returned by Arborescence, which places the command under ISO15693 &gt;
        /// Exchange Command.
        /// </summary>
        private readonly string[] _arborescence = { "ISO15693", "Exchange Command" };

        public CR15693_ExchangeCmd()
        {
            // Sizes are counted in bytes, not bits, and a new command starts with a one-byte frame
            // of 00.
            IsBitSize = false;
            HexFrame = "00";
        }

        #region IScriptCommand members

        [XmlIgnore]
        public override string AddCrcBButtonTextDisplayed
        {
            get { return "Add CRC V";}
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeVicinityCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get { return "ISO15693" + ":" + "Exchange Command"; }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Bytes Nb: " + Size + " - Data: " + HexFrame; }
        }

        [XmlIgnore]
        public override bool Visible
        {
            get { return true; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var results = new StringBuilder();

                // An OutSize of 0 means no response is expected, so the summary stays empty even
                // if OutHexFrame holds text.
                if (OutSize != 0)
                    results.Append(OutHexFrame);

                return results.ToString();
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField>
                       {
                           new CustomPropertyField(BuildInterface(), this), 
                       };
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
            if (coupler == null)
                return false;

            // The as-cast yields null for a missing or different interface, so an unsupported
            // coupler reports false instead of throwing.
            var result = coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL15693) as IR15693;
            return result != null;
        }

        public override string ToolTipText
        {
            get { return "Send a command to a vicinity card and get the response"; }
        }

        public override string DescriptionText
        {
            get { return "Send a command to a vicinity card and get the response"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        /// <summary>
        /// Virtual so a derived command can supply its own editor; GetProperties wraps the result
        /// in the only field it returns.
        /// </summary>
        internal virtual ExchangePropertyViewModel BuildInterface()
        {
            return new SendFramePropertyViewModel(this, true);
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the edited arguments and expectations into a new instance; nothing else from
            // this one is carried over.
            var clone = new CR15693_ExchangeCmd
                            {
                                Name = Name,
                                HexFrame = HexFrame,
                                Size = Size,
                                OutHexFrame = OutHexFrame,
                                OutSize = OutSize,
                                ExpectedReturnCode = ExpectedReturnCode,
                                CurrentCRC = CurrentCRC,
                                ScriptCommandType = ScriptCommandType,
                            };
            return clone;
        }

        #endregion

        public override void ExecuteNative(MPSDK.ICoupler coupler, ScriptCommandArgs args, LanraRa.ScriptCommand.Interfaces.INativeCommandParent parent)
        {
            base.ExecuteNative(coupler,args, parent);
            // This is a direct cast, so a coupler whose 15693 interface is not IR15693 fails here
            // with InvalidCastException rather than being skipped as in Exists.
            var iSo15693 = (IR15693)coupler.GetProtocolInterface(EProtocolInterface.PROTOCOL15693);
            // The response is read as an indexed pair: element 0 is logged as the byte count and
            // element 1 as the data.
            var resp = iSo15693.VicinityExchangeCmd(HexFrame, Size);
            Result.AppendLine(String.Format(" Nb Byte: {0}", resp[0]));
            Result.AppendLine(String.Format(" Data: {0}", resp[1]));

            // Validation is skipped when OutSize is 0. Otherwise the received data is compared
            // with OutHexFrame through CStringTools.EqualsWithChar, passing the characters xX and
            // true, and any mismatch aborts with MPM_VICC_TRANSCEIVE_RESPONSE_NOT_EXPECTED.
            if(OutSize != 0 &&  CStringTools.EqualsWithChar(OutHexFrame,resp[1],"xX",true) == false)
                throw new CMPException(EErrorCode.MPM_VICC_TRANSCEIVE_RESPONSE_NOT_EXPECTED);
        }
    }
}
