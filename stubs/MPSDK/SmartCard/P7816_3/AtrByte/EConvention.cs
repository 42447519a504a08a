// Stand-in for the SDK's ATR initial character TS (MPSDK.SmartCard.P7816_3.AtrByte.EConvention):
// each value is the TS byte of its convention (ISO/IEC 7816-3).
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public enum EConvention : byte
    {
        CONVENTION_DIRECT = 0x3B,
        CONVENTION_INVERT = 0x3F
    }
}
