// Stand-in for the SDK's ISO 15693 protocol layer (MPSDK.Protocol.IR15693); the commands here
// only ask whether the instrument offers it.
// Stand-in for the SDK's ISO 15693 (vicinity) protocol layer (MPSDK.Protocol.IR15693). A command
// the card answers with its error flag set throws CMP300Exception 434; GetLastErrorCode then
// gives the card's error code.
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;
using MPSDK.SmartCard.P14443_3.TypeVicinity;

namespace MPSDK.Protocol
{
    public interface IR15693
    {
        void VicinityConfigure(EClVccCodingMode codingMode, EClVccDataRateRx dataRate, EClVccSubCarrier subCarrier);

        /// <summary>
        /// [0] the number of bytes of the answer, [1] the answer as hex.
        /// </summary>
        string[] VicinityExchangeCmd(string frame, int nbBytes);

        /// <summary>
        /// The last answer of the card as hex, its CRC in the last 4 characters.
        /// </summary>
        string GetLastAnswer();

        byte GetLastErrorCode();

        InventoryResponse Inventory(EVicinityNumberOfSlots nbSlots, bool sendAfi, byte afi, byte maskLength, string mask);

        ResetToReadyResponse ResetToReady(bool selectFlag, bool addressFlag, bool optionFlag);

        void StayQuiet();

        ReadMultipleBlockResponse ReadMultipleBlock(byte firstBlock, byte additionalBlocks, bool selectFlag, bool addressFlag, bool optionFlag);

        ReadMultipleBlockResponse ExtendedReadMultipleBlock(ushort firstBlock, ushort additionalBlocks, bool selectFlag, bool addressFlag, bool optionFlag);

        LockSingleBlockResponse LockSingleBlock(byte block, bool selectFlag, bool addressFlag, bool optionFlag);

        LockSingleBlockResponse ExtendedLockSingleBlock(ushort block, bool selectFlag, bool addressFlag, bool optionFlag);

        /// <summary>
        /// The width of the vicinity modulation pause, in ns.
        /// </summary>
        void SetPauseWidthVicinity(int pauseWidth);
    }
}
