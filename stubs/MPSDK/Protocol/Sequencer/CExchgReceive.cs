// Stand-in for the SDK's sequencer action for a number of characters received from the card
// (MPSDK.Protocol.Sequencer.CExchgReceive).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CExchgReceive : CSeqActionBase
    {
        private int _nbCharacters = 1;

        public CExchgReceive()
        {
        }

        public int NbCharMin
        {
            get { return 1; }
        }

        public int NbCharMax
        {
            get { return 65535; }
        }

        public int NbCharacters
        {
            get { return _nbCharacters; }
            set { _nbCharacters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "EXCHG_RECEIVE NbCharacters=" + NbCharacters.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgReceive)action;
            NbCharacters = other.NbCharacters;
        }
    }
}
