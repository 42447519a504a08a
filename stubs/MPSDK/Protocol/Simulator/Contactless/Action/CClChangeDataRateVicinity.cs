// Stand-in for the SDK's card-emulation action that sets the ISO 15693 card data rate of the emulation
// (MPSDK.Protocol.Simulator.Contactless.Action.CClChangeDataRateVicinity).
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;

namespace MPSDK.Protocol.Simulator.Contactless.Action
{
    public class CClChangeDataRateVicinity : CSimActionBase
    {
        /// <summary>
        /// One subcarrier, spelled as the card-emulation commands spell it.
        /// </summary>
        public CClChangeDataRateVicinity()
        {
            Subcarrier = EClVccSubCarrier.ClVccOneSubcarrier;
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClChangeDataRateVicinity(ICoupler coupler)
            : this()
        {
        }

        public CClChangeDataRateVicinity Clone()
        {
            return new CClChangeDataRateVicinity { DataRate = DataRate, Subcarrier = Subcarrier };
        }

        public EClVccDataRateRx DataRate { get; set; }
        public EClVccSubCarrier Subcarrier { get; set; }
    }
}
