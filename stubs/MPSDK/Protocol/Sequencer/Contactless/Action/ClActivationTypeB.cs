// Stand-in for the SDK's reader sequencer action that activates a Type B card: REQB/WUPB then ATTRIB
// (MPSDK.Protocol.Sequencer.Contactless.Action.ClActivationTypeB).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class ClActivationTypeB : CSeqActionBase
    {
        public ClActivationTypeB()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public ClActivationTypeB(ICoupler coupler)
        {
        }

        public string RequestCommand { get; set; } = "050000";
        public string Attrib { get; set; } = "";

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
