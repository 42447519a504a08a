// Stand-in for the SDK's sequencer action for the parity error signal of sent characters: start,
// duration and repetitions (MPSDK.Protocol.Sequencer.CParameterParityOut).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterParityOut : CSeqActionBase
    {
        private int _startValue = 0;
        private int _duration = 0;
        private int _iteration = 1;

        public CParameterParityOut()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterParityOut(ICoupler coupler)
        {
        }

        public int StartValueMin
        {
            get { return 0; }
        }

        public int StartValueMax
        {
            get { return 65535; }
        }

        public int DurationMin
        {
            get { return 0; }
        }

        public int DurationMax
        {
            get { return 65535; }
        }

        public int IterationMin
        {
            get { return 0; }
        }

        public int IterationMax
        {
            get { return 255; }
        }

        public int StartValue
        {
            get { return _startValue; }
            set { _startValue = value; OnPropertyChanged(); }
        }

        public int Duration
        {
            get { return _duration; }
            set { _duration = value; OnPropertyChanged(); }
        }

        public int Iteration
        {
            get { return _iteration; }
            set { _iteration = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "PARITY_OUT StartValue=" + StartValue.ToString(CultureInfo.InvariantCulture) + " Duration=" + Duration.ToString(CultureInfo.InvariantCulture) + " Iteration=" + Iteration.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterParityOut)action;
            StartValue = other.StartValue;
            Duration = other.Duration;
            Iteration = other.Iteration;
        }
    }
}
