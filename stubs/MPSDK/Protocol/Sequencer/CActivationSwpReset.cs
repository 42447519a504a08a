// Stand-in for the SDK's sequencer action for a reset of the SWP I/O for a duration in a unit
// (MPSDK.Protocol.Sequencer.CActivationSwpReset).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CActivationSwpReset : CSeqActionBase
    {
        private long _resetDuration = 0;
        private EUnit _resetUnit = EUnit.MicroSecond;

        public CActivationSwpReset()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationSwpReset(ICoupler coupler)
        {
        }

        public long ResetDuration
        {
            get { return _resetDuration; }
            set { _resetDuration = value; OnPropertyChanged(); }
        }

        public EUnit ResetUnit
        {
            get { return _resetUnit; }
            set { _resetUnit = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_RESET ResetDuration=" + ResetDuration.ToString(CultureInfo.InvariantCulture) + " ResetUnit=" + ResetUnit; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CActivationSwpReset)action;
            ResetDuration = other.ResetDuration;
            ResetUnit = other.ResetUnit;
        }
    }
}
