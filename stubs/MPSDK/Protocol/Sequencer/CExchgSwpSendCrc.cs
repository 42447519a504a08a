// Stand-in for the SDK's sequencer action for a SWP frame sent to the card with the CRC given, in
// hex (MPSDK.Protocol.Sequencer.CExchgSwpSendCrc).
namespace MPSDK.Protocol.Sequencer
{
    public class CExchgSwpSendCrc : CSeqActionBase
    {
        private string _characters = "";
        private string _crc = "";

        public CExchgSwpSendCrc()
        {
        }

        public int MaxFrameSize
        {
            get { return 32; }
        }

        public int MaxCrcSize
        {
            get { return 2; }
        }

        public string Characters
        {
            get { return _characters; }
            set { _characters = value; OnPropertyChanged(); }
        }

        public string Crc
        {
            get { return _crc; }
            set { _crc = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_SEND_CRC Characters=" + Characters + " Crc=" + Crc; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgSwpSendCrc)action;
            Characters = other.Characters;
            Crc = other.Crc;
        }
    }
}
