// Stand-in for the SDK's sequencer action for a clock stop: Tg clock cycles before, Th clock cycles
// after (MPSDK.Protocol.Sequencer.CParameterClockStop).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterClockStop : CSeqActionBase
    {
        private int _tg = 1860;
        private int _th = 700;

        public CParameterClockStop()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterClockStop(ICoupler coupler)
        {
        }

        public int TgMin
        {
            get { return 0; }
        }

        public int TgMax
        {
            get { return 65535; }
        }

        public int ThMin
        {
            get { return 0; }
        }

        public int ThMax
        {
            get { return 65535; }
        }

        public int Tg
        {
            get { return _tg; }
            set { _tg = value; OnPropertyChanged(); }
        }

        public int Th
        {
            get { return _th; }
            set { _th = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "CLOCK_STOP Tg=" + Tg.ToString(CultureInfo.InvariantCulture) + " Th=" + Th.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterClockStop)action;
            Tg = other.Tg;
            Th = other.Th;
        }
    }
}
