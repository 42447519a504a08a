// Stand-in for the SDK's ATR interface byte TDi (MPSDK.SmartCard.P7816_3.AtrByte.CTD): the interface
// bytes of the next level and the protocol T.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class CTD : CIndicatorByte
    {
        public CTD(byte value) : base(value)
        {
        }

        /// <summary>
        /// The protocol type.
        /// </summary>
        public int T { get { return LowNibble; } }
    }
}
