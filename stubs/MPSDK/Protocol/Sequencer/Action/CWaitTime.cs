// Stand-in for the SDK's sequencer action for a wait of a number of nanoseconds or clock cycles
// (MPSDK.Protocol.Sequencer.Action.CWaitTime).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer.Action
{
    public class CWaitTime : CSeqActionBase
    {
        public enum EWaitTimeUnit
        {
            Clock,
            Ns
        }

        private long _nsValue;
        private EWaitTimeUnit _unit = EWaitTimeUnit.Clock;

        public CWaitTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CWaitTime(ICoupler coupler)
        {
        }

        public long ClkMini
        {
            get { return 1; }
        }

        public long ClkMaxi
        {
            get { return uint.MaxValue; }
        }

        public long ClkStep
        {
            get { return 1; }
        }

        public long NsMini
        {
            get { return 10; }
        }

        public long NsMaxi
        {
            get { return uint.MaxValue * 10L; }
        }

        public long NsStep
        {
            get { return 10; }
        }

        /// <summary>
        /// The time to wait, counted in Unit.
        /// </summary>
        public long NsValue
        {
            get { return _nsValue; }
            set { _nsValue = value; OnPropertyChanged(); }
        }

        public EWaitTimeUnit Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "WAIT_TIME " + NsValue.ToString(CultureInfo.InvariantCulture) + " " + Unit; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CWaitTime)action;
            NsValue = other.NsValue;
            Unit = other.Unit;
        }
    }
}
