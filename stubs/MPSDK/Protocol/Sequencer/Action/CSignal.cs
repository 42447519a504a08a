// Stand-in for the SDK's base of the sequencer actions that set an output signal
// (MPSDK.Protocol.Sequencer.Action.CSignal).
namespace MPSDK.Protocol.Sequencer.Action
{
    public abstract class CSignal : CSeqActionBase
    {
        private EOutputState _d1;

        /// <summary>
        /// The state the signal is set to.
        /// </summary>
        public EOutputState D1
        {
            get { return _d1; }
            set { _d1 = value; OnPropertyChanged(); }
        }

        public override void Copy(CSeqActionBase action)
        {
            D1 = ((CSignal)action).D1;
        }
    }
}
