// Stand-in for the SDK's reader sequencer action that starts an RF capture on a trigger, after a delay in ns
// (MPSDK.Protocol.Sequencer.Contactless.Action.StartRfMeasure).
using MPSDK.MPCom.Enumeration;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class StartRfMeasure : CSeqActionBase
    {
        public StartRfMeasure()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public StartRfMeasure(ICoupler coupler)
        {
        }

        public ERfMeasureTrigger TriggerEvent { get; set; }
        public long Delay { get; set; }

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
