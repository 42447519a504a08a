// Stand-in for the SDK's reader sequencer action that sends REQB/WUPB or HLTB to a Type B card
// (MPSDK.Protocol.Sequencer.Contactless.Action.ClReqbHltb).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class ClReqbHltb : CSeqActionBase
    {
        public ClReqbHltb()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public ClReqbHltb(ICoupler coupler)
        {
        }

        public string RequestCommand { get; set; } = "050000";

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
