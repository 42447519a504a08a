// Stand-in for the SDK's sequencer action for a warm reset of the card (ISO 7816-3): reset low for
// Te clock cycles, then extra clock cycles (MPSDK.Protocol.Sequencer.CActivationWarm).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CActivationWarm : CSeqActionBase
    {
        private int _te = 400;
        private int _nbAdditionalClockCycle = 0;

        public CActivationWarm()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationWarm(ICoupler coupler)
        {
        }

        public int TeMin
        {
            get { return 400; }
        }

        public int TeMax
        {
            get { return 65535; }
        }

        public int NbAdditionalClockCycleMin
        {
            get { return 0; }
        }

        public int NbAdditionalClockCycleMax
        {
            get { return 65535; }
        }

        public int Te
        {
            get { return _te; }
            set { _te = value; OnPropertyChanged(); }
        }

        public int NbAdditionalClockCycle
        {
            get { return _nbAdditionalClockCycle; }
            set { _nbAdditionalClockCycle = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "ACTIVATION_WARM Te=" + Te.ToString(CultureInfo.InvariantCulture) + " NbAdditionalClockCycle=" + NbAdditionalClockCycle.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CActivationWarm)action;
            Te = other.Te;
            NbAdditionalClockCycle = other.NbAdditionalClockCycle;
        }
    }
}
