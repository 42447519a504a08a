/*
 * Builds an SWP information frame from N(R), N(S) and a hex payload and sends it through the
 * coupler's RSWP interface, bypassing the LLC layer. The HexFrame setter keeps _size at half the
 * hex string length, while the Size property lets serialization or code set the byte count
 * directly. InParameter and ExecuteNative both turn _hexFrame into a CFrame of _size bytes, the
 * first for display and the second as the I-frame payload. The CIFrame's serialized bytes are
 * copied into a plain CFrame and passed to SendFrame.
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
	public class CRSwpSendIFrame :  CAbstractCommand, IScriptCommand 
	{
        private readonly string[] _arborescence = new string[] { "LLC", "SWP (low level)", "Send", "IFrame" };

        private int _nr;
        private int _ns;
        private string _hexFrame;
        /// <summary>
        /// Byte count written from the payload; reassigning Size after HexFrame overrides the value
        /// the setter computed.
        /// </summary>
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
                    // "0A0B0C" sets _size to 3; odd lengths drop the last character, e.g. "0A0"
                    // gives 1.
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
            // Unlike the other setters this raises no description-changed event.
            set { _size = value; }
        }

        [XmlElement]
        public int NR
        {
            get { return _nr; }
            set
            {
                _nr = value;

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
        public int NS
        {
            get { return _ns; }
            set
            {
                _ns = value;

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get 
            { 
                return "SWP".Trim() + ":Send IFrame";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                // With NR 2 and NS 5 the summary starts "I(2,5): ", followed by the payload bytes
                // joined with "-" when a payload is set.
                var frame = "I(" + _nr + "," + _ns + "): ";

                if (_hexFrame != null)
                {
                    var cFrame = new CFrame();

                    cFrame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), _size);

                    frame += cFrame.ToString("-");
                }

                return frame;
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
            get { return "Send an Information frame"; }
        }

        public override string DescriptionText
        {
            get { return "Send an Information frame.\r\nThe functions of the information command and response is to transfer sequentially numbered frames, each containing an information field, which might be empty, across the data link.\r\nThis command bypasses the LLC layer, and may lead to communication errors with the card."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            // Both sequence numbers are limited to 0..7 in the editor.
            var NSPropertyField = new NumericUpDownField( "N(S)", "Number of next information frame to receive.",
                PropertyHelper<CRSwpSendIFrame>.GetProperty(t => t.NS),
                FieldType.NumericUpDown, 0, 7, this);

            var NRPropertyField = new NumericUpDownField("N(R)", "Number of the information frame.",
                PropertyHelper<CRSwpSendIFrame>.GetProperty(t => t.NR),
                FieldType.NumericUpDown, 0, 7, this);

            var framePropertyField = new StringTextBoxPropertyField("Payload", "Information field.",
                PropertyHelper<CRSwpSendIFrame>.GetProperty(t => t.HexFrame),
                FieldType.HexaStringTextBoxWithByteCount, int.MaxValue, 0, this);

            var fieldsList = new List<PropertyField> { NSPropertyField, NRPropertyField, framePropertyField };
            return fieldsList;
        }

	    public override IScriptCommand CloneWithSameArgs()
	    {
            // Fields are copied directly instead of through the setters, so no events fire and
            // _size is kept as is rather than recomputed.
            var newCommand = new CRSwpSendIFrame { Name = Name,  ExpectedReturnCode = ExpectedReturnCode, _hexFrame = _hexFrame, _nr = _nr, _ns = _ns, _size = _size};
            
            return newCommand;
	    }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // Numbers are cast to byte; values stay within 0..7 only when they come through the
            // editor.
            var frame = new CIFrame(){NR = (byte)_nr, NS = (byte)_ns};

            // With a null payload the I-frame is sent without a payload.
            if (_hexFrame != null)
            {
                var dataFrame = new CFrame();
                dataFrame.WriteData(0, CHexTools.ConvertHexStringToBytes(_hexFrame), _size);
                frame.Payload = dataFrame;
            }
    
            var pRSwp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP);
            var frameToSend = new CFrame();
            // The CIFrame is serialized into NBBytes bytes and copied into a plain CFrame at
            // offset 0 for SendFrame.
            frameToSend.WriteData(0, frame.Data, frame.NBBytes);
            pRSwp.SendFrame(frameToSend);
        }
    }
}
