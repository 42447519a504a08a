// Stand-in for the SDK's sequencer action for a NACK forced on the I²C bus
// (MPSDK.Protocol.Sequencer.CPerturbationI2cNack).
namespace MPSDK.Protocol.Sequencer
{
    public class CPerturbationI2cNack : CSeqActionBase
    {
        public CPerturbationI2cNack()
        {
        }

        public override string Command
        {
            get { return "I2C_FORCE_NACK"; }
        }

        public override void Copy(CSeqActionBase action)
        {
        }
    }
}
