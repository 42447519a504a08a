// Part of the instrument stand-in: its FeliCa layer (MPSDK.Protocol.RFeliCa.CRFeliCa), with a
// card that answers each frame with the frame it was sent.
using MPSDK.Coupler;

namespace MPSDK.Protocol.RFeliCa
{
    public class CRFeliCa : CR14443, IRFeliCa
    {
        public CRFeliCa(CCoupler coupler)
            : base(coupler)
        {
        }
    }
}
