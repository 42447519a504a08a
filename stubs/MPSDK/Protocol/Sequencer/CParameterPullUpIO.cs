// Stand-in for the SDK's sequencer action for the pull-up of the I/O line, in ohms
// (MPSDK.Protocol.Sequencer.CParameterPullUpIO).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterPullUpIO : CSeqActionBase
    {
        private int _parameterValue = 20000;

        public CParameterPullUpIO()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterPullUpIO(ICoupler coupler)
        {
        }

        public int Mini
        {
            get { return 1000; }
        }

        public int Maxi
        {
            get { return 50000; }
        }

        public int Step
        {
            get { return 1000; }
        }

        public int ParameterValue
        {
            get { return _parameterValue; }
            set { _parameterValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "PULL_UP_IO ParameterValue=" + ParameterValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterPullUpIO)action;
            ParameterValue = other.ParameterValue;
        }
    }
}
