// Stand-in for the SDK's reader sequencer action that sets the length of the ISO 15693 modulation pauses, in ns
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClPauseVicinity).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClPauseVicinity : CSeqActionBase
    {
        public CClPauseVicinity()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClPauseVicinity(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }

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
