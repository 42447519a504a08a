// Stand-in for the SDK's reader sequencer action that sets the ISO 15693 coding and card data rate
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClChangeVicinityCommunication).
using MPSDK.MPCom.Enumeration.ContactLess.Vicinity;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClChangeVicinityCommunication : CSeqActionBase
    {
        public CClChangeVicinityCommunication()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClChangeVicinityCommunication(ICoupler coupler)
        {
        }

        public EClVccCodingMode CodingMode { get; set; }
        public EClVccDataRateRx DataRateRx { get; set; }
        public EClVccSubCarrier SubCarrier { get; set; }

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
