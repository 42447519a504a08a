// Stand-in for the SDK's sequencer action for the deactivation of the I²C contacts
// (MPSDK.Protocol.Sequencer.Action.CActivationI2cDeactivate).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CActivationI2cDeactivate : CSeqActionBase
    {
        public CActivationI2cDeactivate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationI2cDeactivate(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "I2C_DEACTIVATE"; }
        }

        public override void Copy(CSeqActionBase action)
        {
        }
    }
}
