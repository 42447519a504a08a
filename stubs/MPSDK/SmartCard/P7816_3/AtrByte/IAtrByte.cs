// Stand-in for what the SDK's ATR bytes (MPSDK.SmartCard.P7816_3.AtrByte) have in common: the byte
// as it stands in the ATR.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public interface IAtrByte
    {
        byte GetAtrByte();
    }
}
