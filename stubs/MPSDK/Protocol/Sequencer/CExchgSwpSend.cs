// Stand-in for the SDK's sequencer action for a SWP frame sent to the card, in hex
// (MPSDK.Protocol.Sequencer.CExchgSwpSend).
namespace MPSDK.Protocol.Sequencer
{
    public class CExchgSwpSend : CSeqActionBase
    {
        private string _characters = "";

        public CExchgSwpSend()
        {
        }

        public int MaxFrameSize
        {
            get { return 32; }
        }

        public string Characters
        {
            get { return _characters; }
            set { _characters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_SEND Characters=" + Characters; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgSwpSend)action;
            Characters = other.Characters;
        }
    }
}
