// Stand-in for the SDK's reader sequencer action that sets the reader and card data rates
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClDataRate).
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClDataRate : CSeqActionBase
    {
        public CClDataRate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClDataRate(ICoupler coupler)
        {
        }

        /// <summary>
        /// A copy with copies of both rates.
        /// </summary>
        public CClDataRate Clone()
        {
            return new CClDataRate { Pcd = Pcd.Clone(), Picc = Picc.Clone() };
        }

        public CClDataRateTx Pcd { get; set; } = new CClDataRateTx();
        public CClDataRateRx Picc { get; set; } = new CClDataRateRx();

        public override string Command
        {
            get { return CActionText.Describe(this); }
        }

        public override void Copy(CSeqActionBase action)
        {
            CActionText.CopyValues(action, this);
        }
    }
}
