// Stand-in for the SDK's ATR interface byte TC1 (MPSDK.SmartCard.P7816_3.AtrByte.STC1): the extra
// guard time integer N.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class STC1 : CAtrByte
    {
        public STC1(byte value) : base(value)
        {
        }

        public int N { get { return GetAtrByte(); } }
    }
}
