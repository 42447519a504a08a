// Stand-in for the SDK's sequencer action for a raw SWP frame of a number of bits, in hex
// (MPSDK.Protocol.Sequencer.CPerturbationSwpRawFrame).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CPerturbationSwpRawFrame : CSeqActionBase
    {
        private int _nbBit = 8;
        private string _frame = "";

        public CPerturbationSwpRawFrame()
        {
        }

        public int NbFrameMin
        {
            get { return 1; }
        }

        public int NbFrameMax
        {
            get { return 256; }
        }

        public int NbBit
        {
            get { return _nbBit; }
            set { _nbBit = value; OnPropertyChanged(); }
        }

        public string Frame
        {
            get { return _frame; }
            set { _frame = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_RAW_FRAME NbBit=" + NbBit.ToString(CultureInfo.InvariantCulture) + " Frame=" + Frame; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CPerturbationSwpRawFrame)action;
            NbBit = other.NbBit;
            Frame = other.Frame;
        }
    }
}
