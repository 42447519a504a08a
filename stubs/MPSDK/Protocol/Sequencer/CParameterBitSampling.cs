// Stand-in for the SDK's sequencer action for the moment the instrument samples each received bit,
// in clock cycles (MPSDK.Protocol.Sequencer.CParameterBitSampling).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterBitSampling : CSeqActionBase
    {
        private int _allBitSampling = 186;

        public CParameterBitSampling()
        {
        }

        public int BitsSamplingMin
        {
            get { return 1; }
        }

        public int BitsSamplingMax
        {
            get { return 65535; }
        }

        public int AllBitSampling
        {
            get { return _allBitSampling; }
            set { _allBitSampling = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "BIT_SAMPLING AllBitSampling=" + AllBitSampling.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterBitSampling)action;
            AllBitSampling = other.AllBitSampling;
        }
    }
}
