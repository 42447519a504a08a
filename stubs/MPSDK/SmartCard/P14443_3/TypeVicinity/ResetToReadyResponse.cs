// Stand-in for the SDK's answer to an ISO 15693 Reset to Ready
// (MPSDK.SmartCard.P14443_3.TypeVicinity.ResetToReadyResponse).
namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public class ResetToReadyResponse : VicinityResponse
    {
        public ResetToReadyResponse(byte flags)
            : base(flags)
        {
        }
    }
}
