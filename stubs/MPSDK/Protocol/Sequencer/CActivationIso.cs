// Stand-in for the SDK's sequencer action for an activation of the card with the I/O line first
// (ISO 7816-3): Tb clock cycles, then extra clock cycles (MPSDK.Protocol.Sequencer.CActivationIso).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CActivationIso : CSeqActionBase
    {
        private int _tb = 400;
        private int _nbAdditionalClockCycle = 0;

        public CActivationIso()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CActivationIso(ICoupler coupler)
        {
        }

        public int TbMin
        {
            get { return 400; }
        }

        public int TbMax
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

        public int Tb
        {
            get { return _tb; }
            set { _tb = value; OnPropertyChanged(); }
        }

        public int NbAdditionalClockCycle
        {
            get { return _nbAdditionalClockCycle; }
            set { _nbAdditionalClockCycle = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "ACTIVATION_ISO Tb=" + Tb.ToString(CultureInfo.InvariantCulture) + " NbAdditionalClockCycle=" + NbAdditionalClockCycle.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CActivationIso)action;
            Tb = other.Tb;
            NbAdditionalClockCycle = other.NbAdditionalClockCycle;
        }
    }
}
