// Stand-in for the SDK's reader sequencer action that sends a wrong parity bit at a byte of the next frame
// (MPSDK.Protocol.Sequencer.Contactless.Action.CClParityError).
namespace MPSDK.Protocol.Sequencer.Contactless.Action
{
    public class CClParityError : CSeqActionBase
    {
        public CClParityError()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CClParityError(ICoupler coupler)
        {
        }

        public int ParameterValue { get; set; }
        public int Mini { get { return 0; } }
        public int Maxi { get { return 255; } }
        public int Step { get { return 1; } }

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
