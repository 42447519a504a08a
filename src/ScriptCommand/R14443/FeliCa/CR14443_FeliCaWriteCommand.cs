/*
 * Builds and sends a FeliCa Write Without Encryption command from the shared read/write settings
 * plus a list of block data. ExecuteNative turns each service code hex string into byte-reversed
 * bytes, each block element into a 4-byte descriptor, and each block data value into raw bytes. It
 * then calls the coupler with or without the IDm, depending on CustomId. The response text is
 * added to the results before the optional status byte check, so a failed check still leaves the
 * response visible. Exists reports whether the coupler offers a FeliCa protocol interface.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using MPModel.Conversions;
using MPSDK;
using MPSDK.Protocol;
using MPSDK.Protocol.RFeliCa;
using MPSDK.SmartCard.FeliCa;
using MPSDK.Tools;
using LanraRa.Annotations;
using LanraRa.BusinessObjects;
using LanraRa.ScriptCommand.Bases;
using LanraRa.ScriptCommand.Interfaces;
using LanraRa.ViewModels;
using MPModel.Exceptions;

#endregion

namespace LanraRa.ScriptCommand.R14443.FeliCa
{
    [UsedImplicitly]
    public class CR14443_FeliCaWriteCommand : CR14443_FeliCaReadWriteCommand
    {
        /// <summary>
        /// The same array instance is returned by Arborescence on every call.
        /// </summary>
        readonly string[] _arborescence = new []{"FeliCa", "Write Without Encryption"};

        public CR14443_FeliCaWriteCommand()
        {
            BlockDataList = new ObservableCollection<FeliCaBlockHexaValue>();
        }

        /// <summary>
        /// Private so that copies are made only through CloneWithSameArgs. BlockDataList is an empty
        /// list when the source list is empty.
        /// </summary>
        private CR14443_FeliCaWriteCommand(CR14443_FeliCaWriteCommand feliCaWriteCommand) : base(feliCaWriteCommand)
        {
            // A null source list and an empty one both give the copy a new empty list.
            if (feliCaWriteCommand.BlockDataList != null && feliCaWriteCommand.BlockDataList.Count > 0)
            {
                BlockDataList =
                    new ObservableCollection<FeliCaBlockHexaValue>(
                        feliCaWriteCommand.BlockDataList.Select(b => b.Clone()));
            }
            else
            {
                BlockDataList = new ObservableCollection<FeliCaBlockHexaValue>();
            }
            
        }

        [XmlIgnore]
        public override EScriptCommandType ScriptCommandType
        {
            get
            {
                return EScriptCommandType.ScriptContactLessTypeFelicaCommand;
            }
        }

        [XmlIgnore]
        public override string DefaultName
        {
            get
            {
                return "Write Without Encryption";
            }
        }

        [XmlIgnore]
        public override string InParameter
        {
            get
            {
                string strInParams = string.Empty;


                return strInParams;
            }
        }

        [XmlIgnore]
        public override string OutParameter
        {
            get
            {
                string strOutParams = string.Empty;


                return strOutParams;
            }
        }        

        protected override ReadWriteFeliCaViewModel BuildInterface()
        {
            return new WriteFeliCaViewModel(this);
        }

        /// <summary>
        /// True only when the coupler is non-null and its FeliCa interface can be cast to CRFeliCa.
        /// </summary>
        public override bool Exists(ICoupler coupler)
        {
            if (null == coupler) return false;
            CRFeliCa protocolOjbect = coupler.GetProtocolInterface(EProtocolInterface.ProtocolFeliCa) as CRFeliCa;
            if (protocolOjbect == null) return false;
            return true;
        }

        public override string ToolTipText
        {
            get
            {
                return "Send a FeliCa Write Without Encryption command (T3T: UPDATE command)";
            }
        }

        public override string DescriptionText
        {
            get
            {
                return "Send a FeliCa Write Without Encryption command\r\nCommand name NFC Forum Type 3 Tag specification: UPDATE command.";
            }
        }

        public override string[] Arborescence
        {
            get
            {
                return _arborescence;
            }
        }
        public ObservableCollection<FeliCaBlockHexaValue> BlockDataList { get; set; }


        public override IScriptCommand CloneWithSameArgs()
        {
            CR14443_FeliCaWriteCommand command = new CR14443_FeliCaWriteCommand(this);
            return command;
        }

        public override void ExecuteNative(ICoupler coupler, BusinessObjects.ScriptCommandArgs args, INativeCommandParent parent)
        {
            base.ExecuteNative(coupler, args, parent);

            // This is a direct cast, so it throws if the returned interface is not an IRFeliCa,
            // unlike the 'as' test in Exists.
            IRFeliCa feliCaCoupler = (IRFeliCa)coupler.GetProtocolInterface(EProtocolInterface.ProtocolFeliCa);

            // Each hex string is converted, then its bytes are reversed, so "090F" becomes {0x0F,
            // 0x09} and is sent low byte first.
            List<byte[]> listServiceCode = ServiceCodeList
            .Select(serviceCode => CHexTools.ConvertHexStringToBytes(serviceCode.BlockValue).Reverse().ToArray()).ToList();

            // Block data is sent in the order typed, with no byte reversal.
            List<byte[]> listBlockData = (BlockDataList.Select(blockHexaValue => CHexTools.ConvertHexStringToBytes(blockHexaValue.BlockValue))).ToList();

            List<byte[]> lstBlockListElements = new List<byte[]>();

            foreach (FeliCaBlockElement blockElement in BlockListElements)
            {
                // Element 0 is never written and stays 0x00; element 1 holds the high byte of the
                // block number, element 2 the low byte, and element 3 the flag byte.
                byte[] arrayElement = new byte[4];
                byte index = 0x00;

                // The 0x80 flag is set when the block number fits in one byte and Force3Bytes is
                // off. For example, block 5 with AccessMode 0 and ServiceCodeListOrder 1 gives
                // index 0x81 and {0x00, 0x00, 0x05, 0x81}, while block 300 (0x012C) with order 0
                // gives {0x00, 0x01, 0x2C, 0x00}.
                if ((blockElement.BlockNumber < 256) && (!blockElement.Force3Bytes))
                    index |= 0x80;
                // AccessMode and ServiceCodeListOrder are OR'd in without masking, so values wider
                // than their bit ranges overlap neighbouring bits.
                index |= (byte)(blockElement.AccessMode<<4);
                index |= (byte)(blockElement.ServiceCodeListOrder);

                arrayElement[3] = index;
                arrayElement[2] = (byte)blockElement.BlockNumber;
                arrayElement[1] = (byte)((blockElement.BlockNumber) >> 8);

                lstBlockListElements.Add(arrayElement);
            }


            // The counts are cast to byte, which keeps only their low 8 bits, so 256 entries would
            // be sent as a count of 0.
            FeliCaWriteResponse response = CustomId
                ?
                feliCaCoupler.FeliCaWriteWithoutEncryption(Idm, (byte)listServiceCode.Count, listServiceCode,
                    (byte) lstBlockListElements.Count, lstBlockListElements, listBlockData)
                :
                feliCaCoupler.FeliCaWriteWithoutEncryption((byte) listServiceCode.Count, listServiceCode,
                    (byte) lstBlockListElements.Count, lstBlockListElements, listBlockData);

            AddResultMultipleLines(response.ToString());

            if (!string.IsNullOrWhiteSpace(ExpectedStatusBytes))
            {
                // Each status byte becomes two uppercase hex digits, so bytes 0x90 and 0x00 give
                // "9000" for the comparison.
                string strStatusBytes = response.StatusByte1.ToString("X2") + response.StatusByte2.ToString("X2");
                // Compared through EqualsWithChar with "xX" and true, and a mismatch throws
                // ExpectedStatusWordIsIncorrect after the response has already been logged.
                if (!CStringTools.EqualsWithChar(strStatusBytes, ExpectedStatusBytes, "xX",true))
                    throw new CMPException(MPModel.Enums.EErrorCode.ExpectedStatusWordIsIncorrect);
            }
        }
    }
}
