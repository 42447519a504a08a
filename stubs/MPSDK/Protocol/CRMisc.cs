// Part of the instrument stand-in: its miscellaneous functions (MPSDK.Protocol.CRMisc).
using MPSDK.Coupler;
using MPSDK.MPCom;

namespace MPSDK.Protocol
{
    public class CRMisc : IRMisc
    {
        private readonly CCoupler _coupler;

        public CRMisc(CCoupler coupler)
        {
            _coupler = coupler;
        }

        /// <summary>
        /// The stand-in never trips, so no pin is pending.
        /// </summary>
        public EPins IRQGet()
        {
            _coupler.Record("IRQGet");
            return EPins.NO;
        }

        public void IRQReset()
        {
            _coupler.Record("IRQReset");
        }
    }
}
