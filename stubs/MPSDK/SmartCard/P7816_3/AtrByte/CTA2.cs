// Stand-in for the SDK's ATR interface byte TA2 (MPSDK.SmartCard.P7816_3.AtrByte.CTA2): the specific
// mode byte (ISO/IEC 7816-3).
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class CTA2 : CAtrByte
    {
        public CTA2(byte value) : base(value)
        {
        }

        /// <summary>
        /// b8 = 0: the card can change between negotiable and specific mode.
        /// </summary>
        public bool OperationModeCapable { get { return (GetAtrByte() & 0x80) == 0; } }

        /// <summary>
        /// b5 = 1: the transmission parameters are implicitly defined, not by the interface bytes.
        /// </summary>
        public bool ImplicitlyDefinedParams { get { return (GetAtrByte() & 0x10) != 0; } }

        /// <summary>
        /// The protocol of the specific mode.
        /// </summary>
        public int T { get { return GetAtrByte() & 0x0F; } }
    }
}
