// Stand-in for the SDK's frame of bits (MPSDK.SmartCard.CBitsFrame): bytes of which only the
// first bits count.
namespace MPSDK.SmartCard
{
    public class CBitsFrame
    {
        public CBitsFrame(byte[] data, int nbBits)
        {
            Data = data;
            NbBits = nbBits;
        }

        public byte[] Data { get; private set; }

        public int NbBits { get; private set; }

        public override string ToString()
        {
            return NbBits + " bits";
        }
    }
}
