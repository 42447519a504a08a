// Stand-in for the SDK's TA1 interface byte (MPSDK.SmartCard.P7816_3.AtrByte.CTA1): the codes of Fi
// (high nibble) and Di (low nibble), as in an ATR or in PPS1.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public class CTA1 : IAtrByte
    {
        public CTA1(EFiValue fi, EDiValue di)
        {
            Fi = fi;
            Di = di;
        }

        public EFiValue Fi { get; private set; }

        public EDiValue Di { get; private set; }

        public byte GetAtrByte()
        {
            return (byte)(((int)Fi << 4) | (int)Di);
        }
    }
}
