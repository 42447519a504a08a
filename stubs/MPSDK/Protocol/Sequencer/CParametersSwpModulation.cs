// Stand-in for the SDK's sequencer action for the durations of the SWP low and high states in a
// unit (MPSDK.Protocol.Sequencer.CParametersSwpModulation).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParametersSwpModulation : CSeqActionBase
    {
        private int _state0Duration = 150;
        private int _state1Duration = 450;
        private int _stateDurationMin = 0;
        private int _stateDurationMax = 10000;
        private EUnit _unit = EUnit.MICROSECOND;

        public CParametersSwpModulation()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParametersSwpModulation(ICoupler coupler)
        {
        }

        public int State0Duration
        {
            get { return _state0Duration; }
            set { _state0Duration = value; OnPropertyChanged(); }
        }

        public int State1Duration
        {
            get { return _state1Duration; }
            set { _state1Duration = value; OnPropertyChanged(); }
        }

        public int StateDurationMin
        {
            get { return _stateDurationMin; }
            set { _stateDurationMin = value; OnPropertyChanged(); }
        }

        public int StateDurationMax
        {
            get { return _stateDurationMax; }
            set { _stateDurationMax = value; OnPropertyChanged(); }
        }

        public EUnit unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_MODULATION State0Duration=" + State0Duration.ToString(CultureInfo.InvariantCulture) + " State1Duration=" + State1Duration.ToString(CultureInfo.InvariantCulture) + " StateDurationMin=" + StateDurationMin.ToString(CultureInfo.InvariantCulture) + " StateDurationMax=" + StateDurationMax.ToString(CultureInfo.InvariantCulture) + " unit=" + unit; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParametersSwpModulation)action;
            State0Duration = other.State0Duration;
            State1Duration = other.State1Duration;
            StateDurationMin = other.StateDurationMin;
            StateDurationMax = other.StateDurationMax;
            unit = other.unit;
        }
    }
}
