// Stand-in for the SDK's sequencer action for the activation of the I²C contacts
// (MPSDK.Protocol.Sequencer.Action.CActivationI2cActivate).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CActivationI2cActivate : CSeqActionBase
    {
        public CActivationI2cActivate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationI2cActivate(ICoupler coupler)
        {
        }

        public override string Command
        {
            get { return "I2C_ACTIVATE"; }
        }

        public override void Copy(CSeqActionBase action)
        {
        }
    }
}
