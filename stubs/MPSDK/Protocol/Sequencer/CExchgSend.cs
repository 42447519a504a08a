// Stand-in for the SDK's sequencer action for characters sent to the card, in hex
// (MPSDK.Protocol.Sequencer.CExchgSend).
namespace MPSDK.Protocol.Sequencer
{
    public class CExchgSend : CSeqActionBase
    {
        private string _characters = "";

        public CExchgSend()
        {
        }

        public string Characters
        {
            get { return _characters; }
            set { _characters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "EXCHG_SEND Characters=" + Characters; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgSend)action;
            Characters = other.Characters;
        }
    }
}
