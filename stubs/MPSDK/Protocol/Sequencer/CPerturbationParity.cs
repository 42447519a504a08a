// Stand-in for the SDK's sequencer action for parity errors forced on sent or received characters
// (MPSDK.Protocol.Sequencer.CPerturbationParity).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CPerturbationParity : CSeqActionBase
    {
        private bool _isParityOut = false;
        private int _errorNumberOut = 1;

        public CPerturbationParity()
        {
        }

        public int ErrorNumberOutMin
        {
            get { return 1; }
        }

        public int ErrorNumberOutMax
        {
            get { return 255; }
        }

        public bool IsParityOut
        {
            get { return _isParityOut; }
            set { _isParityOut = value; OnPropertyChanged(); }
        }

        public int ErrorNumberOut
        {
            get { return _errorNumberOut; }
            set { _errorNumberOut = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "FORCE_PARITY_ERROR IsParityOut=" + IsParityOut + " ErrorNumberOut=" + ErrorNumberOut.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CPerturbationParity)action;
            IsParityOut = other.IsParityOut;
            ErrorNumberOut = other.ErrorNumberOut;
        }
    }
}
