// Stand-in for the SDK's reader sequencer action that sets the vertical range of the RF voltmeter
// (MPSDK.Protocol.Sequencer.Contactless.Action.SelectVoltmeterRange).
using MPSDK.MPCom.Enumeration.ContactLess;

namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class SelectVoltmeterRange : CSeqActionBase
    {
        public SelectVoltmeterRange()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public SelectVoltmeterRange(ICoupler coupler)
        {
        }

        public EVoltRange Range { get; set; }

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
