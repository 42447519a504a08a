// Stand-in for the SDK's reader sequencer action that sets whether the reader answers S(WTX) requests by itself
// (MPSDK.Protocol.Sequencer.Contactless.Action.ClAutomaticSwtxResponse).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class ClAutomaticSwtxResponse : CSeqActionBase
    {
        public ClAutomaticSwtxResponse()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public ClAutomaticSwtxResponse(ICoupler coupler)
        {
        }

        public enum ESwtxMode
        {
            DISABLE,
            ENABLE,
            ENABLE_WITH_AUTO_CID
        }

        public ESwtxMode SwtxMode { get; set; }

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
