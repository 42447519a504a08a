// Stand-in for the SDK's sequencer action for a number of SWP characters received from the card
// (MPSDK.Protocol.Sequencer.CExchgSwpReceive).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CExchgSwpReceive : CSeqActionBase
    {
        private int _nbCharacters = 1;

        public CExchgSwpReceive()
        {
        }

        public int NbCharMin
        {
            get { return 1; }
        }

        public int NbCharMax
        {
            get { return 32; }
        }

        public int NbCharacters
        {
            get { return _nbCharacters; }
            set { _nbCharacters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_RECEIVE NbCharacters=" + NbCharacters.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgSwpReceive)action;
            NbCharacters = other.NbCharacters;
        }
    }
}
