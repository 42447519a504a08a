// Stand-in for the SDK's ATR interface byte TC2 (MPSDK.SmartCard.P7816_3.AtrByte.STC2): the work
// waiting integer WI of T=0.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class STC2 : CAtrByte
    {
        public STC2(byte value) : base(value)
        {
        }

        public int Wi { get { return GetAtrByte(); } }
    }
}
