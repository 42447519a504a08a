// Part of the instrument stand-in: its ISO 15693 layer (MPSDK.Protocol.CR15693), with a card of
// the UID its creator gives it, whose blocks of 4 bytes read as zeros and which answers each frame
// with the frame it was sent. A block locked once is locked: locking it again sets the error flag,
// code 11.
using System.Collections.Generic;
using System.Linq;
using MPModel.Conversions;
using MPModel.Exceptions;
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK.SmartCard.P14443_3;
using MPSDK.SmartCard.P14443_3.TypeVicinity;

namespace MPSDK.Protocol
{
    public class CR15693 : IR15693
    {
        private const int ErrorFlagSet = 434;

        private readonly CCoupler _coupler;
        private readonly HashSet<int> _lockedBlocks = new HashSet<int>();
        private string _lastAnswer = string.Empty;
        private byte _lastErrorCode;

        public CR15693(CCoupler coupler)
        {
            _coupler = coupler;
            Uid = string.Empty;
        }

        public string Uid { get; set; }

        public void VicinityConfigure(EClVccCodingMode codingMode, EClVccDataRateRx dataRate, EClVccSubCarrier subCarrier)
        {
            _coupler.Record("VicinityConfigure", codingMode, dataRate, subCarrier);
        }

        public string[] VicinityExchangeCmd(string frame, int nbBytes)
        {
            _coupler.Record("VicinityExchangeCmd", frame, nbBytes);
            Answer(frame);
            return new[] { nbBytes.ToString(), frame };
        }

        public string GetLastAnswer()
        {
            _coupler.Record("GetLastAnswer");
            return _lastAnswer + new CCrc().getCrcB(_lastAnswer.ConvertHexStringToBytes());
        }

        public byte GetLastErrorCode()
        {
            _coupler.Record("GetLastErrorCode");
            return _lastErrorCode;
        }

        public InventoryResponse Inventory(EVicinityNumberOfSlots nbSlots, bool sendAfi, byte afi, byte maskLength, string mask)
        {
            _coupler.Record("Inventory", nbSlots, sendAfi, afi, maskLength, mask);
            Answer("0000" + Uid);
            // One card, of the Uid given by the creator, is found even when Uid is empty, and the
            // mask and AFI are ignored, where an ISO 15693 inventory only finds cards matching
            // them.
            return new InventoryResponse(0, 0, Uid);
        }

        public ResetToReadyResponse ResetToReady(bool selectFlag, bool addressFlag, bool optionFlag)
        {
            _coupler.Record("ResetToReady", selectFlag, addressFlag, optionFlag);
            Answer("00");
            return new ResetToReadyResponse(0);
        }

        public void StayQuiet()
        {
            _coupler.Record("StayQuiet");
        }

        public ReadMultipleBlockResponse ReadMultipleBlock(byte firstBlock, byte additionalBlocks, bool selectFlag, bool addressFlag, bool optionFlag)
        {
            _coupler.Record("ReadMultipleBlock", firstBlock, additionalBlocks, selectFlag, addressFlag, optionFlag);
            return Read(firstBlock, additionalBlocks, optionFlag);
        }

        public ReadMultipleBlockResponse ExtendedReadMultipleBlock(ushort firstBlock, ushort additionalBlocks, bool selectFlag, bool addressFlag, bool optionFlag)
        {
            _coupler.Record("ExtendedReadMultipleBlock", firstBlock, additionalBlocks, selectFlag, addressFlag, optionFlag);
            return Read(firstBlock, additionalBlocks, optionFlag);
        }

        public LockSingleBlockResponse LockSingleBlock(byte block, bool selectFlag, bool addressFlag, bool optionFlag)
        {
            _coupler.Record("LockSingleBlock", block, selectFlag, addressFlag, optionFlag);
            return Lock(block);
        }

        public LockSingleBlockResponse ExtendedLockSingleBlock(ushort block, bool selectFlag, bool addressFlag, bool optionFlag)
        {
            _coupler.Record("ExtendedLockSingleBlock", block, selectFlag, addressFlag, optionFlag);
            return Lock(block);
        }

        public void SetPauseWidthVicinity(int pauseWidth)
        {
            _coupler.Record("SetPauseWidthVicinity", pauseWidth);
        }

        private ReadMultipleBlockResponse Read(int firstBlock, int additionalBlocks, bool optionFlag)
        {
            // Every block reads as four zero bytes, where a real card returns the data it stores.
            // The security status comes only with optionFlag: 1 for a block locked through this
            // instance, 0 otherwise.
            var blocks = Enumerable.Range(firstBlock, additionalBlocks + 1).Select(block => new DataReadBlock
            {
                DataRead = "00000000",
                SecurityStatus = optionFlag ? (byte?)(_lockedBlocks.Contains(block) ? 1 : 0) : null
            }).ToList();
            Answer("00" + string.Concat(blocks.Select(block => (block.SecurityStatus.HasValue ? block.SecurityStatus.Value.ToString("X2") : string.Empty) + block.DataRead)));
            return new ReadMultipleBlockResponse(0, blocks);
        }

        private LockSingleBlockResponse Lock(int block)
        {
            if (!_lockedBlocks.Add(block))
            {
                _lastErrorCode = 0x11;
                Answer("0111");
                throw new CMP300Exception("The VICC error flag is set", ErrorFlagSet, "CR15693", "LockSingleBlock");
            }
            Answer("00");
            return new LockSingleBlockResponse(0);
        }

        private void Answer(string frame)
        {
            _lastAnswer = frame;
        }
    }
}
