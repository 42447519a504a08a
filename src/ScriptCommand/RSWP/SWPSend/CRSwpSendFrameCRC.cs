/*
 * Sends a user-entered hex frame on the SWP channel together with a user-entered CRC string,
 * passing both unchanged to IRSwp.SendFrameCRC. HexFrame storage comes from CSendCommand; the
 * override here recalculates Size as the byte count and refreshes the description. InParameter and
 * ExecuteNative both rebuild a CFrame from HexFrame using Size bytes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.Miscellaneous;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.Enums;
using MPSDK.Protocol;
using MPSDK.SmartCard;
using MPModel.Conversions;
using MPSDK;

namespace LanraRa.ScriptCommand.RSWP.SWPSend
{
	public class CRSwpSendFrameCRC :  CSendCommand, IScriptCommand 
	{
        private readonly string[] _arborescence = new string[] { "LLC", "SWP (low level)", "Send", "Data with wrong CRC" };

        private string _crc;

        [XmlElement]
        public override string HexFrame
        {
            get { return base.HexFrame; }
            set
            {
                // The base stores the value first, and Size is then computed from what the base
                // getter returns, e.g. "A0B1C2" gives 3.
                base.HexFrame = value;

                if( HexFrame != null )
                {
                    Size = HexFrame.Length / 2;
                }
                else
                {
                    Size = 0;
                }

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlElement]
        public string CRC
        {
            get { return _crc; }
            set
            {
                _crc = value;

                OnUserInterfaceDescriptionChanged( EventArgs.Empty );
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get 
            { 
                return "SWP".Trim() + ":Data with wrong CRC";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get 
            {
                // A null frame yields an empty summary instead of a conversion call.
                if (HexFrame != null)
                {
                    CFrame frame = new CFrame();

                    frame.WriteData(0, CHexTools.ConvertHexStringToBytes(HexFrame), Size);

                    // The bytes are formatted with "-" between them, and the CRC text is appended
                    // as typed.
                    return frame.ToString("-") + " - CRC: " + _crc;
                }
                else
                {
                    return string.Empty;
                }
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
            get { return "Data with specific CRC"; }
        }

        public override string DescriptionText
        {
            get { return "Write data to the SWP channel with a specific CRC. If there is no free SWP Tx buffer, data will be stored and sent as soon as a buffer is available. Only one frame can be sent using this function."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {
            var framePropertyField = new StringTextBoxPropertyField("Frame", "Defines the frame to be sent.",
                PropertyHelper<CRSwpSendFrameCRC>.GetProperty(t => t.HexFrame),
                FieldType.HexaStringTextBoxWithByteCount, int.MaxValue, 0, this);

            var crcPropertyField = new StringTextBoxPropertyField("CRC", "Defines the CRC of the frame to be sent.",
                PropertyHelper<CRSwpSendFrameCRC>.GetProperty(t => t.CRC),
                FieldType.HexaStringTextBox, 4, 0, this, EStackPanelOrientation.Vertical);


            var fieldsList = new List<PropertyField> { framePropertyField, crcPropertyField };
            return fieldsList;
        }

	    public override IScriptCommand CloneWithSameArgs()
	    {
            // Size is assigned after HexFrame, so the copied Size replaces the value the HexFrame
            // setter just computed.
            var newCommand = new CRSwpSendFrameCRC { Name = Name,  ExpectedReturnCode = ExpectedReturnCode, HexFrame = HexFrame, Size = Size, CRC = _crc};
            
            return newCommand;
	    }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // A null coupler ends the command after the base call, without sending anything.
            if (coupler == null)
                return;
            
            var pRSwp = (IRSwp)coupler.GetProtocolInterface(EProtocolInterface.RSWP);
            var dataFrame = CHexTools.ConvertHexStringToBytes(HexFrame);

            var frame = new CFrame();
            // Only Size bytes are written, so Size bounds how much of the converted data goes into
            // the frame.
            frame.WriteData(0, dataFrame, Size);

            // The CRC is handed over as the hex string the user typed, with no conversion here.
            pRSwp.SendFrameCRC(frame, _crc);
        }
    }
}
