// Stand-in for the SDK's sequencer action for the card supply voltage, in mV
// (MPSDK.Protocol.Sequencer.CParameterVcc).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterVcc : CSeqActionBase
    {
        private int _parameterValue = 5000;

        public CParameterVcc()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterVcc(ICoupler coupler)
        {
        }

        public int Mini
        {
            get { return 0; }
        }

        public int Maxi
        {
            get { return 6000; }
        }

        public int ParameterValue
        {
            get { return _parameterValue; }
            set { _parameterValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "VCC ParameterValue=" + ParameterValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterVcc)action;
            ParameterValue = other.ParameterValue;
        }
    }
}
