// Stand-in for the SDK's reader sequencer action that switches the RF field off for a time, in µs
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClRfFieldReset).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClRfFieldReset : CSeqActionBase
    {
        public CClRfFieldReset()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClRfFieldReset(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }
        public int Mini { get { return 1; } }
        public int Maxi { get { return 1000000; } }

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
