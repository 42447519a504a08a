// Stand-in for the SDK's sequencer action for a pulse on the trigger output, its duration in ns as
// text (MPSDK.Protocol.Sequencer.Action.CSignalTrigout).
namespace MPSDK.Protocol.Sequencer.Action
{
    public class CSignalTrigout : CSeqActionBase
    {
        private string _d1 = "0";

        public CSignalTrigout()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CSignalTrigout(ICoupler coupler)
        {
        }

        public string D1
        {
            get { return _d1; }
            set { _d1 = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SIGNAL_TRIGOUT D1=" + D1; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CSignalTrigout)action;
            D1 = other.D1;
        }
    }
}
