// Stand-in for an SDK ATR interface byte that the SDK does not decode further
// (MPSDK.SmartCard.P7816_3.AtrByte): TB1, TB2 and the bytes of level 3 and beyond.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class CAtrByte : IAtrByte
    {
        private readonly byte _value;

        public CAtrByte(byte value)
        {
            _value = value;
        }

        public byte GetAtrByte()
        {
            return _value;
        }
    }
}
