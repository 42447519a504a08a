// Stand-in for the SDK's sequencer action for the frequency of the card clock, in kHz
// (MPSDK.Protocol.Sequencer.CParameterFrequency).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterFrequency : CSeqActionBase
    {
        private int _parameterValue = 3570;

        public CParameterFrequency()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterFrequency(ICoupler coupler)
        {
        }

        public int Mini
        {
            get { return 1000; }
        }

        public int Maxi
        {
            get { return 20000; }
        }

        public int ParameterValue
        {
            get { return _parameterValue; }
            set { _parameterValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "FREQUENCY ParameterValue=" + ParameterValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterFrequency)action;
            ParameterValue = other.ParameterValue;
        }
    }
}
