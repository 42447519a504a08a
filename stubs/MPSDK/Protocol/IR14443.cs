// Stand-in for the SDK's ISO 14443 contactless protocol layer (MPSDK.Protocol.IR14443).
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol
{
    public interface IR14443
    {
        void SelectCardType(EClCardType cardType);
    }
}
