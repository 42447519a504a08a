// Stand-in for the SDK's ATR format byte T0 (MPSDK.SmartCard.P7816_3.AtrByte.CT0): the interface
// bytes of level 1 and K, the number of historical bytes.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class CT0 : CIndicatorByte
    {
        public CT0(byte value) : base(value)
        {
        }

        /// <summary>
        /// The number of historical bytes.
        /// </summary>
        public int K { get { return LowNibble; } }
    }
}
