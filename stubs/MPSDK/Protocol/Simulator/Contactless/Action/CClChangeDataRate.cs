// Stand-in for the SDK's card-emulation action that sets the reader and card data rates of the emulation
// (MPSDK.Protocol.Simulator.Contactless.Action.CClChangeDataRate).
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClChangeDataRate : CSimActionBase
    {
        public CClChangeDataRate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClChangeDataRate(ICoupler coupler)
        {
        }

        /// <summary>
        /// A copy with copies of both rates.
        /// </summary>
        public CClChangeDataRate Clone()
        {
            return new CClChangeDataRate { Pcd = Pcd.Clone(), Picc = Picc.Clone() };
        }

        public CClDataRateTx Pcd { get; set; } = new CClDataRateTx();
        public CClDataRateRx Picc { get; set; } = new CClDataRateRx();
    }
}
