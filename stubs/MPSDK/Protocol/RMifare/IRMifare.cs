// Stand-in for the SDK's MIFARE protocol layer (MPSDK.Protocol.RMifare.IRMifare). Each command
// answers with a status string, "00000001" when it succeeded; the reader's last error then tells
// why it failed.
namespace MPSDK.Protocol.RMifare
{
    public interface IRMifare
    {
        /// <summary>
        /// [0] the status, [1] the answer: its length in bits as 4 hex digits, then the ATQA.
        /// </summary>
        string[] MifareRequest(string mode);

        /// <summary>
        /// [0] the status, [1] the UID part of the cascade level.
        /// </summary>
        string[] AntiCollision(int nbBits);

        string[] AntiCollisionCl2(int nbBits);

        string[] AntiCollisionCl3(int nbBits);

        /// <summary>
        /// [0] the status, [1] the SAK.
        /// </summary>
        string[] MifareSelect(string uid);

        string[] MifareSelectCl2(string uid);

        string[] MifareSelectCl3(string uid);

        /// <summary>
        /// [0] the status, [1] the whole UID, [2] the SAK.
        /// </summary>
        string[] MifareCompleteAnticollision();

        /// <summary>
        /// Loads a key ("00" key A, "04" key B) into a slot of the reader's memory.
        /// </summary>
        string MifareLoadKey(string keyType, string slot, string key);

        string MifareAuthenticationSequence(string keyType, string slot, string blockAddress);

        /// <summary>
        /// [0] the status, [1] the 16 bytes of the block.
        /// </summary>
        string[] MifareReadBlock(string block);

        string MifareWriteBlock(string block, string data);

        string MifareGetLastErrorCode();

        void MifareULAuthenticationSequence(string key1, string key2);

        /// <summary>
        /// The 4 pages from the page given on.
        /// </summary>
        string MifareULReadPage(string page);

        void MifareULWritePage(string page, string data);

        void MifareULWriteKey(string key1, string key2);
    }
}
