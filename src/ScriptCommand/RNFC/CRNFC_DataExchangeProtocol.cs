/*
 * Sends an NFC DEP_REQ frame through the coupler's IRNfc interface and optionally checks the
 * answer against an expected frame. The frame, its size and the expected output come from the
 * CSendCommand base, and the user edits them through a single send-frame view model. The byte
 * count and received data are appended to Result before the check runs, so the log keeps them even
 * when the command fails.
 */
using MPModel.Exceptions;
using MPModel.Enums;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK.Protocol;
using MPSDK.Tools;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace LanraRa.ScriptCommand.RNFC
{
    public class CRNFC_DataExchangeProtocol : CSendCommand
    {
        private readonly string[] _arborescence = new[] { "NFC", "Protocol", "Data Exchange Protocol (DEP_REQ)" };

        public CRNFC_DataExchangeProtocol()
        {
        }

        #region Miscellaneous

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                var defaultName = "Data Exchange Protocol (DEP_REQ)";
                const char commandNameSeparator = ':';
                // Keeps the text between the first '(' and the last ')', so the name becomes
                // "NFC:DEP_REQ".
                return "NFC".Trim() + commandNameSeparator + defaultName.Substring(defaultName.IndexOf('(') + 1, defaultName.LastIndexOf(')') - defaultName.IndexOf('(') - 1);
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get { return "Bytes Nb: " + Size + " - Frame: " + HexFrame; }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                var builder = new StringBuilder();
                // Shows the expected response only when an expected size is set; otherwise the
                // output column is empty.
                if (OutSize != 0)
                {
                    builder.Append(OutHexFrame);
                }
                return builder.ToString();
            }
        }

        internal virtual SendFramePropertyViewModel BuildInterface()
        {
            // GetProperties wraps this view model in one custom field; the method is virtual so a
            // subclass can supply a different editor.
            var interFaceId = new SendFramePropertyViewModel(this, false);
            return interFaceId;
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            return new List<PropertyField> { new CustomPropertyField(this.BuildInterface(), this) };
        }

        public override bool Exists(MPSDK.ICoupler coupler)
        {
                if (coupler == null)
                    return false;
                var coupler2 = coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol) as IRNfc;
                return coupler2 != null;
        }

        #endregion

        #region Override CCommand

        public override string ToolTipText
        {
            get { return "Send a DEP_REQ"; }
        }

        public override string DescriptionText
        {
            get { return "Send a DEP_REQ"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // Copies the expected response as well, so the copy performs the same check when
            // executed.
            var command = new CRNFC_DataExchangeProtocol
                              {
                                  Name = Name,
                                  HexFrame = HexFrame,
                                  Size = Size,
                                  OutHexFrame = OutHexFrame,
                                  OutSize = OutSize,
                                  ExpectedReturnCode = ExpectedReturnCode
                              };
            return command;
        }

        public override void ExecuteNative(MPSDK.ICoupler coupler, LanraRa.BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            var nfcContactless = (IRNfc)coupler.GetProtocolInterface(EProtocolInterface.NfcProtocol);

            // The returned array holds the received byte count at index 0 and the data at index 1,
            // as the result lines below use them.
            var res = nfcContactless.DepReq(HexFrame, Size);

            Result.AppendLine(string.Format(" Nb Byte: {0}", res[0]));
            Result.AppendLine(string.Format(" Data: {0}", res[1]));
            // Comparison only happens when an expected size is set; a mismatch throws CMPException
            // with UnexpectedValue, which fails the command.
            if (OutSize != 0)
            {
                if (!CStringTools.EqualsWithChar(OutHexFrame, res[1], "xX", true))
                {
                    throw new CMPException(EErrorCode.UnexpectedValue, string.Empty, string.Empty, null);
                }
            }
        }
        #endregion
    }
}
