// Stand-in for the SDK's reader sequencer action for the Type A anticollision and select of one cascade level
// (MPSDK.Protocol.Sequencer.Contactless.Action.ClAnticollisionCln).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class ClAnticollisionCln : CSeqActionBase
    {
        public ClAnticollisionCln()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public ClAnticollisionCln(ICoupler coupler)
        {
        }

        public enum ECascadeLevel
        {
            CASCADE_LEVEL_1,
            CASCADE_LEVEL_2,
            CASCADE_LEVEL_3
        }

        public ECascadeLevel CascadeLevel { get; set; }
        public bool SendOnlySelect { get; set; }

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
