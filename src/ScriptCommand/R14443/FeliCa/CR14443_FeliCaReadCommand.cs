/*
 * Runs a FeliCa Read Without Encryption exchange built from the script settings and checks the
 * reply. ExecuteNative turns the inherited service code list and block list elements into byte
 * arrays. It sends them through the coupler's FeliCa interface, adding the card Idm only when
 * CustomId is set, and writes the response text to the result. It then compares the two status
 * bytes with ExpectedStatusBytes and the joined block data with ExpectedData, each only when that
 * expectation is non-blank, and throws CMPException UNEXPECTED_RESPONSE on the first mismatch.
 * ExpectedData is XML-serialized, edited as a hex field and carried over by CloneWithSameArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ScriptCommand.PropertyParameters;
using LanraRa.ViewModels;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RFeliCa;
using MPSDK.Tools;
using MPModel.Conversions;
using MPModel.Enums;
using MPModel.Exceptions;

namespace LanraRa.ScriptCommand.R14443.FeliCa
{
    [UsedImplicitly]
    public class CR14443_FeliCaReadCommand : CR14443_FeliCaReadWriteCommand
    {
        /// <summary>
        /// Menu path under which the command is listed; the trailing comma leaves it with two
        /// entries.
        /// </summary>
        private readonly string[] _arborescence = new[]
        {
            "FeliCa",
            "Read Without Encryption",
            
        };

        /// <summary>
        /// Hex text that the joined read data must match; null or whitespace turns the data check
        /// in ExecuteNative off.
        /// </summary>
        private string _expectedData;

        public CR14443_FeliCaReadCommand()
        {

        }

        /// <summary>
        /// Copy constructor used by CloneWithSameArgs; the base constructor receives the source,
        /// and this class adds only ExpectedData.
        /// </summary>
        private CR14443_FeliCaReadCommand(CR14443_FeliCaReadCommand feliCaReadCommand): base(feliCaReadCommand)
        {
            ExpectedData = feliCaReadCommand.ExpectedData;
        }

        [XmlElement]
        public string ExpectedData
        {
            get { return _expectedData; }
            set
            {
                // Notifies the UI only on a real change, so assigning the same text again raises
                // no event.
                if (_expectedData != value)
                {
                    _expectedData = value;
                    OnUserInterfaceDescriptionChanged(EventArgs.Empty);

                }
            }
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get { return EScriptCommandType.ScriptContactLessTypeFelicaCommand; }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Read Without Encryption";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string inpara = string.Empty;


                return inpara;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get { return string.Empty; }
        }

        public override IEnumerable<PropertyField> GetProperties()
        {

            // Keeps the inherited fields in their order and appends the Expected Data field last.
            var iResult = base.GetProperties().ToList();
            var expectedValueField = new StringTextBoxPropertyField("Expected Data",
                                                                    "Define the expected data in response to the command.\r\nThis must be the concatenation of all the data blocks received.",
                                                                    PropertyHelper<CR14443_FeliCaReadCommand>.GetProperty(t => t.ExpectedData),
                                                                    FieldType.HexaStringTextBox,
                                                                    0x1FE0, 0, this);
            iResult.Add(expectedValueField);
            return iResult;
        }

        protected override ReadWriteFeliCaViewModel BuildInterface()
        {
            return new ReadFeliCaViewModel(this);
        }

        public override bool Exists(ICoupler coupler)
        {
            if (coupler == null)
            {
                return false;
            }

            // Offered only when the coupler's RF_FELICA interface is a CRFeliCa; ExecuteNative
            // later casts the same interface to IRFeliCa.
            var iip = coupler.GetProtocolInterface(EProtocolInterface.RF_FELICA) as CRFeliCa;


            return iip != null;
        }

        public override string ToolTipText
        {
            get { return "Send a FeliCa Read Without Encryption command (T3T: CHECK command)"; }
        }

        public override string DescriptionText
        {
            get { return "Send a FeliCa Read Without Encryption command\r\nCommand name NFC Forum Type 3 Tag specification: CHECK command."; }
        }

        public override string[] Arborescence
        {
            get { return _arborescence; }
        }

        public override IScriptCommand CloneWithSameArgs()
        {

            var newSend = new CR14443_FeliCaReadCommand(this);
            return newSend;
        }

        public override void ExecuteNative(ICoupler coupler, ScriptCommandArgs args, INativeCommandParent parent)
        {

            base.ExecuteNative(coupler, args, parent);

            var iip = (IRFeliCa)coupler.GetProtocolInterface(EProtocolInterface.RF_FELICA);

            List<byte[]> iListBlockList = new List<byte[]>();
            // Each service code hex string is converted to bytes and then reversed, so the bytes
            // go out in the opposite order to how they are typed: if the conversion yields { 0x09,
            // 0x0F }, the list gets { 0x0F, 0x09 }.
            List<byte[]> iServiceCodeList = ServiceCodeList.Select(serviceCode => CHexTools.ConvertHexStringToBytes(serviceCode.BlockValue).Reverse().ToArray()).ToList();

            foreach (var blockListElement in BlockListElements)
            {
                // Each block list element becomes four bytes. Byte [0] stays zero, [1] and [2]
                // hold the high and low bytes of BlockNumber, and [3] holds the flag byte built
                // below.
                var blockListValueBytes = new byte[4];
                byte ByteValue = 0;
                // The 0x80 flag is set only when the block number fits in one byte and Force3Bytes
                // is off; block numbers of 256 or more never get it.
                if (blockListElement.BlockNumber < 256)
                {
                    if (!blockListElement.Force3Bytes)
                    {
                        ByteValue = (byte)(ByteValue | 0x80);
                    }

                }

                // AccessMode is shifted into bit 4 and up, and ServiceCodeListOrder is ORed into
                // the low bits. Example: BlockNumber 5, AccessMode 0, order 1, not forced gives {
                // 0x00, 0x00, 0x05, 0x81 }; BlockNumber 300 (0x012C) gives [1] = 0x01, [2] = 0x2C
                // and no 0x80 in [3].
                ByteValue = (byte)(ByteValue | (byte)(blockListElement.AccessMode << 4));
                ByteValue = (byte)(ByteValue | blockListElement.ServiceCodeListOrder);

                blockListValueBytes[3] = ByteValue;
                blockListValueBytes[2] = (byte)blockListElement.BlockNumber;
                blockListValueBytes[1] = (byte)(blockListElement.BlockNumber >> 8);

                iListBlockList.Add(blockListValueBytes);
            }



            // CustomId selects the overload that addresses the card by the configured Idm;
            // otherwise the overload without Idm is used. Both list counts are passed as bytes.
            var iresponse = CustomId ? iip.FeliCaReadWithoutEncryption(Idm, (byte)iServiceCodeList.Count, iServiceCodeList, (byte)iListBlockList.Count, iListBlockList) :
                iip.FeliCaReadWithoutEncryption((byte)iServiceCodeList.Count, iServiceCodeList, (byte)iListBlockList.Count, iListBlockList);

            AddResultMultipleLines(iresponse.ToString());



            if (!string.IsNullOrWhiteSpace(ExpectedStatusBytes))
            {
                // The two status bytes become four uppercase hex digits, for example 0x90 and 0x00
                // give "9000". They are compared through CStringTools.EqualsWithChar with "xX" and
                // true as its extra arguments.
                string iReceivedStatusBytes = (iresponse.StatusByte1.ToString("X2") + iresponse.StatusByte2.ToString("X2"));

                if (!CStringTools.EqualsWithChar(iReceivedStatusBytes, ExpectedStatusBytes, "xX", true))
                {
                    throw new CMPException(EErrorCode.UNEXPECTED_RESPONSE, "", "", null);
                }
            }

            if (!string.IsNullOrWhiteSpace(ExpectedData))
            {
                // All returned block data is joined into one hex string, so ExpectedData has to
                // describe the whole concatenation rather than a single block.
                string blockData = CHexTools.ConvertBytesToHexString(iresponse.GetAllData().ToArray());
                if (!CStringTools.EqualsWithChar(blockData, ExpectedData, "xX", true))
                {
                    throw new CMPException(EErrorCode.UNEXPECTED_RESPONSE, "", "", null);
                }
            }

        }
    }
}
