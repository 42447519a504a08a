/*
 * Configures a replacement reply for a chosen type 2 request and sends it to the power transmitter
 * protocol when the command runs. The request is either one of two preset hex strings or hex text
 * the user types. The reply is either custom hex text or one of the other EQiType2ReplacementReply
 * choices, which are passed on as the enum. GetProperties builds radio fields for both selections
 * and keeps the two custom text boxes in fields. The RequestType and ReplyType setters then enable
 * each box only while its selection is Custom. ExecuteNative trims odd-length hex to whole bytes
 * before calling SetCustomReplyType2 or ReplaceReplyType2.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.ScriptCommand.Bases;
using MPModel.Tools.Enums;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RQiBaseStation;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.PropertyParameters;

namespace LanraRa.ScriptCommand.RQiBaseStation.Configuration
{
    public class QiCustomType2Reply : CAbstractCommand, IScriptCommand
    {
        /// <summary>
        /// These converters supply the display text for each radio choice, and that text becomes
        /// the key in the field's ValueMapping.
        /// </summary>
        private readonly EnumTypeConverter _requestTypeConverter = new EnumTypeConverter(typeof(EQiType2RequestType));
        private readonly EnumTypeConverter _replyTypeConverter = new EnumTypeConverter(typeof(EQiType2ReplacementReply));
        private readonly String[] _arborescence =
        {
            "Qi","Power Transmitter Emulation","Initial Configuration", "Custom Type 2 Nego Reply"
        };
        /// <summary>
        /// Defaults are a NegoFcpt request and a Timeout reply. Both custom strings stay null until
        /// set.
        /// </summary>
        private EQiType2RequestType _requestType = EQiType2RequestType.NegoFcpt;
        private string _customRequest;
        private EQiType2ReplacementReply _replyType = EQiType2ReplacementReply.Timeout;
        private string _customReply;
        /// <summary>
        /// Kept after GetProperties so that later selection changes can toggle Enable. They are
        /// null until GetProperties first runs, which is why the setters check them.
        /// </summary>
        private StringTextBoxPropertyField _customReplyField;
        private StringTextBoxPropertyField _customRequestField;

        [XmlElement]
        public EQiType2RequestType RequestType
        {
            get { return _requestType; }
            set
            {
                if (_requestType != value)
                {
                    // Enable is updated before the value is stored and before the change event is
                    // raised, so the box state already matches the new selection when the event
                    // fires.
                    if (_customRequestField != null)
                    {
                        _customRequestField.Enable = value == EQiType2RequestType.Custom;
                    }

                    _requestType = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String CustomRequest
        {
            get { return _customRequest; }
            set
            {
                // Plain string inequality, so null and "" count as different values and switching
                // between them raises the event.
                if (_customRequest != value)
                {
                    _customRequest = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public EQiType2ReplacementReply ReplyType
        {
            get { return _replyType; }
            set
            {
                if (_replyType != value)
                {
                    if (_customReplyField != null)
                    {
                        _customReplyField.Enable = value == EQiType2ReplacementReply.Custom;
                    }

                    _replyType = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlElement]
        public String CustomReply
        {
            get { return _customReply; }
            set
            {
                if (_customReply != value)
                {
                    _customReply = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);
                }
            }
        }

        [XmlIgnore]
        public override String DefaultName
        {
            get { return "Qi".Trim() + " Power Transmitter Emulation:" + "Custom Type 2 Nego Reply"; }
        }

        [XmlIgnore]
        public override String InParameter
        {
            get
            {
                return String.Empty;
            }
        }

        [XmlIgnore]
        public override String OutParameter
        {
            get
            {
                return String.Empty;
            }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // The radio field maps display text to enum values and offers only NegoFcpt, Fod and
            // Custom, in that order.
            var lRequestTypeField = new RadioButtonPropertyField("Request",
                                                               "Request type",
                                                               PropertyHelper<QiCustomType2Reply>.GetProperty(
                                                                   t => t.RequestType), true, this, Enums.EStackPanelOrientation.Vertical)
            { ValueMapping = new Dictionary<string, object>() };
            if (_requestTypeConverter != null)
            {
                lRequestTypeField.ValueMapping.Add(_requestTypeConverter.ConvertToString(EQiType2RequestType.NegoFcpt), EQiType2RequestType.NegoFcpt);
                lRequestTypeField.ValueMapping.Add(_requestTypeConverter.ConvertToString(EQiType2RequestType.Fod), EQiType2RequestType.Fod);
                lRequestTypeField.ValueMapping.Add(_requestTypeConverter.ConvertToString(EQiType2RequestType.Custom), EQiType2RequestType.Custom);
            }
            // The initial Enable state is computed here from the current request type, because the
            // RequestType setter only toggles it on later changes.
            _customRequestField = new StringTextBoxPropertyField(string.Empty,
                                                                "Custom Request",
                                                                PropertyHelper<QiCustomType2Reply>.GetProperty(
                                                                    t => t.CustomRequest),
                                                                FieldType.HexaStringTextBoxWithByteCount,
                                                                58,
                                                                0, this)
            { Enable = (_requestType == EQiType2RequestType.Custom) };
            
            // The reply choices offered are Timeout, Reply and Custom.
            var lReplyTypeField = new RadioButtonPropertyField("Reply",
                                                               "Reply type",
                                                               PropertyHelper<QiCustomType2Reply>.GetProperty(
                                                                   t => t.ReplyType), true, this, Enums.EStackPanelOrientation.Vertical)
            { ValueMapping = new Dictionary<string, object>() };
            if (_replyTypeConverter != null)
            {
                lReplyTypeField.ValueMapping.Add(_replyTypeConverter.ConvertToString(EQiType2ReplacementReply.Timeout), EQiType2ReplacementReply.Timeout);
                lReplyTypeField.ValueMapping.Add(_replyTypeConverter.ConvertToString(EQiType2ReplacementReply.Reply), EQiType2ReplacementReply.Reply);
                lReplyTypeField.ValueMapping.Add(_replyTypeConverter.ConvertToString(EQiType2ReplacementReply.Custom), EQiType2ReplacementReply.Custom);
            }
            // Like the request box, this box starts enabled only if the reply type is already
            // Custom.
            _customReplyField = new StringTextBoxPropertyField(string.Empty,
                                                               "Custom Reply",
                                                               PropertyHelper<QiCustomType2Reply>.GetProperty(
                                                                   t => t.CustomReply),
                                                               FieldType.HexaStringTextBoxWithByteCount,
                                                               16,
                                                               0, this)
            { Enable = (_replyType == EQiType2ReplacementReply.Custom) };

            // Each selector is listed directly before the custom text box it controls.
            return new List<PropertyField>
                       {
                           lRequestTypeField,
                           _customRequestField,
                           lReplyTypeField,
                           _customReplyField
                       };
        }

        /// <summary>
        /// The 'as' cast makes a coupler without an IRQiBaseStation power transmitter yield false
        /// rather than throw.
        /// </summary>
        public override Boolean Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            IRQiBaseStation lProtocol = coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter) as IRQiBaseStation;
            return !ReferenceEquals(lProtocol, null);
        }

        public override string ToolTipText
        {
            get { return "Replace a Type 2 reply with a custom value"; }
        }

        public override string DescriptionText
        {
            get { return "Replace a Type 2 reply with a custom value.\n" +
                "This command should be called before starting the charging loop"; }
        }

        public override String[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {
            // On the fresh clone the text-box fields are still null, so the setters copy only the
            // values. Copying NegoFcpt or Timeout matches the defaults and raises no event.
            var lCommand = new QiCustomType2Reply
                               {
                                   ExpectedReturnCode = this.ExpectedReturnCode,
                                   Name = this.Name,
                                   ReplyType = this._replyType,
                                   RequestType = this.RequestType,
                                   CustomReply = this._customReply,
                                   CustomRequest = this._customRequest
                               };
            return lCommand;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);
            var lProtocol = (IRQiBaseStation)coupler.GetProtocolInterface(EProtocolInterface.PowerTransmitter);
            String lRequest = string.Empty;
            // The preset requests are fixed hex strings. Any request type not listed leaves the
            // request empty.
            switch (_requestType)
            {
                case EQiType2RequestType.Fod:
                    lRequest = "073136";
                    break;
                case EQiType2RequestType.NegoFcpt:
                    lRequest = "073027";
                    break;
                case EQiType2RequestType.Custom:
                    // A Custom request with no text entered is treated as an empty request.
                    lRequest = _customRequest ?? string.Empty;
                    break;
            }
            // Drops a trailing half-byte digit so that the request holds whole bytes, e.g. "07313"
            // becomes "0731"; the six-digit presets pass unchanged.
            if ((lRequest.Length % 2) > 0)
            {
                lRequest = lRequest.Substring(0, lRequest.Length - 1);
            }

            // Only Custom sends a literal reply. Every other reply type, Timeout and Reply
            // included, goes to ReplaceReplyType2 as the enum value.
            switch (_replyType)
            {
                case EQiType2ReplacementReply.Custom:
                    // Same whole-byte trimming for the custom reply; no text entered is treated
                    // as an empty reply.
                    String lReply = _customReply ?? string.Empty;
                    if ((lReply.Length % 2) > 0)
                    {
                        // Odd length loses its last digit, e.g. "ABC" is sent as "AB".
                        lProtocol.SetCustomReplyType2(lRequest, lReply.Substring(0, lReply.Length - 1));
                    }
                    else
                    {
                        lProtocol.SetCustomReplyType2(lRequest, lReply);
                    }
                    break;
                default:
                    lProtocol.ReplaceReplyType2(lRequest, _replyType);
                    break;
            }
        }
    }
}
