// Stand-in for the SDK's SHDLC supervisory frames (MPSDK.SmartCard.PLlc.CSFrame and its kinds CRR,
// CRej, CRnr, CSrej): control field 110, the two bits of the kind, then N(R); no payload.
namespace MPSDK.SmartCard.PLlc
{
    public class CSFrame : CLpdu
    {
        public byte NR { get; set; }

        public override byte LlcCtrlField
        {
            get { return (byte)(0xC0 | (Kind << 3) | (NR & 7)); }
        }

        /// <summary>
        /// RR 0, REJ 1, RNR 2, SREJ 3.
        /// </summary>
        protected virtual int Kind
        {
            get { return 0; }
        }
    }

    public class CRR : CSFrame
    {
    }

    public class CRej : CSFrame
    {
        protected override int Kind
        {
            get { return 1; }
        }
    }

    public class CRnr : CSFrame
    {
        protected override int Kind
        {
            get { return 2; }
        }
    }

    public class CSrej : CSFrame
    {
        protected override int Kind
        {
            get { return 3; }
        }
    }
}
