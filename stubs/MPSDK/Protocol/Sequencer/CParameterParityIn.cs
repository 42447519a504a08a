// Stand-in for the SDK's sequencer action for the parity error signal of received characters:
// sampling moment, delay and repetitions (MPSDK.Protocol.Sequencer.CParameterParityIn).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterParityIn : CSeqActionBase
    {
        private int _samplingMoment = 0;
        private int _delay = 0;
        private int _iteration = 1;

        public CParameterParityIn()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterParityIn(ICoupler coupler)
        {
        }

        public int SamplingMomentMin
        {
            get { return 0; }
        }

        public int SamplingMomentMax
        {
            get { return 65535; }
        }

        public int DelayMin
        {
            get { return 0; }
        }

        public int DelayMax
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

        public int SamplingMoment
        {
            get { return _samplingMoment; }
            set { _samplingMoment = value; OnPropertyChanged(); }
        }

        public int Delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged(); }
        }

        public int Iteration
        {
            get { return _iteration; }
            set { _iteration = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "PARITY_IN SamplingMoment=" + SamplingMoment.ToString(CultureInfo.InvariantCulture) + " Delay=" + Delay.ToString(CultureInfo.InvariantCulture) + " Iteration=" + Iteration.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterParityIn)action;
            SamplingMoment = other.SamplingMoment;
            Delay = other.Delay;
            Iteration = other.Iteration;
        }
    }
}
