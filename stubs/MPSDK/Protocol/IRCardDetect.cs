// Stand-in for the SDK's card presence detector (MPSDK.Protocol.IRCardDetect and ECardStatus).
namespace MPSDK.Protocol
{
    public interface IRCardDetect
    {
        ECardStatus Status { get; }
    }

    public enum ECardStatus
    {
        Present,
        Absent
    }
}
