// Stand-in for the SDK's sequencer action for the duty cycle of the card clock, in percent
// (MPSDK.Protocol.Sequencer.CParameterDutyCycle).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterDutyCycle : CSeqActionBase
    {
        private int _parameterValue = 50;

        public CParameterDutyCycle()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterDutyCycle(ICoupler coupler)
        {
        }

        public int Mini
        {
            get { return 40; }
        }

        public int Maxi
        {
            get { return 60; }
        }

        public int ParameterValue
        {
            get { return _parameterValue; }
            set { _parameterValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "DUTY_CYCLE ParameterValue=" + ParameterValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterDutyCycle)action;
            ParameterValue = other.ParameterValue;
        }
    }
}
