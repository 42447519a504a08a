// Stand-in for the SDK's SWP transfer modes of the contact port (MPSDK.Protocol.RSwp.ESwpCpTransfertMode).
namespace MPSDK.Protocol.RSwp
{
    public enum ESwpCpTransfertMode
    {
        FRAME = 0,
        BUFFER = 1
    }
}
