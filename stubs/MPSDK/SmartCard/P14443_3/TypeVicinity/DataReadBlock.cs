// Stand-in for one block of the SDK's answer to an ISO 15693 read
// (MPSDK.SmartCard.P14443_3.TypeVicinity.DataReadBlock).
namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public class DataReadBlock
    {
        /// <summary>
        /// The data of the block as hex.
        /// </summary>
        public string DataRead { get; set; }

        /// <summary>
        /// The block security status, when the option flag asked for it.
        /// </summary>
        public byte? SecurityStatus { get; set; }
    }
}
