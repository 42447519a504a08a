// Stand-in for the SDK's sequencer action for the source of the card clock
// (MPSDK.Protocol.Sequencer.CParameterClockSource).
namespace MPSDK.Protocol.Sequencer
{
    public class CParameterClockSource : CSeqActionBase
    {
        private EClockSource _d1 = EClockSource.Internal;

        public CParameterClockSource()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterClockSource(ICoupler coupler)
        {
        }

        public EClockSource D1
        {
            get { return _d1; }
            set { _d1 = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "CLOCK_SOURCE D1=" + D1; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterClockSource)action;
            D1 = other.D1;
        }
    }
}
