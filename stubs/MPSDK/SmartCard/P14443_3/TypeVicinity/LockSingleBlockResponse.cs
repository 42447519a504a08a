// Stand-in for the SDK's answer to an ISO 15693 (Extended) Lock Single Block
// (MPSDK.SmartCard.P14443_3.TypeVicinity.LockSingleBlockResponse).
namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public class LockSingleBlockResponse : VicinityResponse
    {
        public LockSingleBlockResponse(byte flags)
            : base(flags)
        {
        }
    }
}
