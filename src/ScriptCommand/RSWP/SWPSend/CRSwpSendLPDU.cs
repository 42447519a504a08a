/*
 * Sends an LPDU made of a control-field byte and a hex payload directly through the coupler's RSWP
 * interface. The control field is stored as an int and edited as a two-digit hex string through
 * CtrlByte, which ignores input that is not hex. HexFrame keeps _size at half its length, and
 * ExecuteNative writes that many converted bytes as the LPDU payload before copying the LPDU's
 * serialized bytes into the frame that is sent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using MPModel.Conversions;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPSDK.SmartCard.PLlc;

namespace LanraRa.ScriptCommand.RSWP.SWPSend
{
	public class CRSwpSendLPDU : CAbstractCommand, IScriptCommand 
	{
        private readonly string[] _arborescence = new string[] { "LLC", "SWP (low level)", "Send", "LPDU" };

        /// <summary>
        /// Starts empty rather than null, so ExecuteNative has a string to convert even if HexFrame
        /// was never set.
        /// </summary>
        private string _hexFrame = string.Empty;
        private int _ctrlField;
        private int _size;

        [XmlElement]
        public string HexFrame
        {
            get { return _hexFrame; }
            set
            {
                _hexFrame = value;

                if (_hexFrame != null)
                {
                    // "112233" sets _size to 3; an odd length drops the last character.
                    _size = _hexFrame.Length / 2;
                }
                else
                {
                    _size = 0;
                }

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
        public int Size
        {
            get { return _size; }
            // Setting Size directly overrides the computed count and raises no description event.
            set { _size = value; }
        }

        [XmlElement]
        public int CtrlField
        {
            get { return _ctrlField; }
            set
            {
                _ctrlField = value;

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
		public string CtrlByte
        {
            // Formats as at least two uppercase hex digits, e.g. 10 gives "0A"; values above 255
            // give more digits.
            get { return CtrlField.ToString("X2"); }
            set
            {
                // Input that is not hex is dropped and the previous control field is kept.
                if(!CHexTools.IsHexString(value))
					return;

                // The CtrlField setter already raises the description event, so it fires twice for
                // one edit here.
                CtrlField = CHexTools.HexToInt(value);
                OnUserInterfaceDescriptionChanged(EventArgs.Empty);
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get 
            { 
                return "SWP".Trim() + ":Send LPDU Frame";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                // The summary stays empty for this command whatever the field values.
                return string.Empty;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
                return false;
            var protocol = coupler.GetProtocolInterface(EProtocolInterface.RSWP) as IRSwp;
            return protocol != null;
        }

        public override string ToolTipText
        {
            get { return "Send a LPDU frame"; }
        }

        public override string DescriptionText
        {
            get { return "Send a LPDU frame"; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var CtrlFieldPropertyField = new StringTextBoxPropertyField("Control Field Byte", "Control Field Byte. The Control field byte identify the frame type and contains a bit field coding frames information.",
                PropertyHelper<CRSwpSendLPDU>.GetProperty(t => t.CtrlByte),
                FieldType.HexaStringTextBox, 2, 0, this);

            var framePropertyField = new StringTextBoxPropertyField("Payload", "The payload contains the data bytes to be sent in the LPDU.",
                PropertyHelper<CRSwpSendLPDU>.GetProperty(t => t.HexFrame),
                FieldType.HexaStringTextBoxWithByteCount, int.MaxValue, 0, this);

            var fieldsList = new List<PropertyField> { CtrlFieldPropertyField, framePropertyField };
            return fieldsList;
        }

	    public override IScriptCommand CloneWithSameArgs()
	    {
            // HexFrame is set before Size so the copied Size wins, and CtrlField is copied as the
            // int instead of going through CtrlByte.
            var newCommand = new CRSwpSendLPDU { Name = Name,  ExpectedReturnCode = ExpectedReturnCode, HexFrame = HexFrame, Size = Size, CtrlField = CtrlField};
            
            return newCommand;
	    }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // The cast keeps only the low eight bits of _ctrlField when the value exceeds a byte,
            // unless the build uses checked arithmetic.
            var LPDU = new CLpdu {LlcCtrlField = (byte)_ctrlField};
            var dataPayload = new CFrame();
            // Writes _size bytes of the converted payload, so an empty HexFrame gives an empty
            // payload.
            dataPayload.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), _size);
            LPDU.Payload = dataPayload;
           
            var LPDUToSend = new CFrame();
            // The LPDU is serialized into NBBytes bytes and copied into a plain CFrame at offset 0
            // for SendFrame.
            LPDUToSend.WriteData(0, LPDU.Data, LPDU.NBBytes);


            // Direct cast, so the coupler must expose an IRSwp for RSWP; Exists checks the same
            // condition.
            var pRSwp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP);


           
            pRSwp.SendFrame(LPDUToSend);
        }
    }
}
