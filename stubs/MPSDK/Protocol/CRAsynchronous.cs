// Part of the instrument stand-in: its direct control of the contacts (MPSDK.Protocol.CRAsynchronous).
using MPSDK.Coupler;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol
{
    public class CRAsynchronous : IRAsynchronous
    {
        private readonly CCoupler _coupler;

        public CRAsynchronous(CCoupler coupler)
        {
            _coupler = coupler;
        }

        public void PinWrite(EPin pin, EPinState state)
        {
            _coupler.Record("PinWrite", pin, state);
        }
    }
}
