// Stand-in for the SDK's SHDLC information frame (MPSDK.SmartCard.PLlc.CIFrame): control field
// 10 N(S) N(R), then the information field.
namespace MPSDK.SmartCard.PLlc
{
    public class CIFrame : CLpdu
    {
        public byte NR { get; set; }

        public byte NS { get; set; }

        public override byte LlcCtrlField
        {
            get { return (byte)(0x80 | ((NS & 7) << 3) | (NR & 7)); }
        }
    }
}
