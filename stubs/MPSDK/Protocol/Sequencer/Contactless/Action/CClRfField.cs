// Stand-in for the SDK's reader sequencer action that switches the RF field on at a strength, in % (0 switches it off)
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClRfField).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClRfField : CSeqActionBase
    {
        public CClRfField()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClRfField(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }
        public int Mini { get { return 0; } }
        public int Maxi { get { return 100; } }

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
