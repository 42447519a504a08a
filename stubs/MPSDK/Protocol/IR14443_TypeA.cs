// Stand-in for the SDK's ISO 14443 Type A protocol layer (MPSDK.Protocol.IR14443_TypeA).
namespace MPSDK.Protocol
{
    public interface IR14443_TypeA : IR14443
    {
        /// <summary>
        /// 0 when the layer does not manage protocol errors.
        /// </summary>
        int ProtocolErrorManagement { get; set; }

        void SetFrameWaitingTime(int frameWaitingTime);
    }
}
