// Stand-in for the SDK's direct control of the contacts (MPSDK.Protocol.IRAsynchronous).
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public interface IRAsynchronous
    {
        void PinWrite(EPin pin, EPinState state);
    }
}
