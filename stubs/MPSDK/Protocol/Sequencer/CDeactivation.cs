// Stand-in for the SDK's sequencer action for the deactivation of the card (ISO 7816-3): delays in
// ns between reset and clock, clock and VPP, I/O and VCC (MPSDK.Protocol.Sequencer.CDeactivation).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CDeactivation : CSeqActionBase
    {
        private long _rstToClk = 0;
        private long _clkToVpp = 0;
        private long _ioToVcc = 0;

        public CDeactivation()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CDeactivation(ICoupler coupler)
        {
        }

        public long RstToClkMin
        {
            get { return 0; }
        }

        public long RstToClkMax
        {
            get { return 1000000000; }
        }

        public long ClkToVppMin
        {
            get { return 0; }
        }

        public long ClkToVppMax
        {
            get { return 1000000000; }
        }

        public long IoToVccMin
        {
            get { return 0; }
        }

        public long IoToVccMax
        {
            get { return 1000000000; }
        }

        public long RstToClk
        {
            get { return _rstToClk; }
            set { _rstToClk = value; OnPropertyChanged(); }
        }

        public long ClkToVpp
        {
            get { return _clkToVpp; }
            set { _clkToVpp = value; OnPropertyChanged(); }
        }

        public long IoToVcc
        {
            get { return _ioToVcc; }
            set { _ioToVcc = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "DEACTIVATION RstToClk=" + RstToClk.ToString(CultureInfo.InvariantCulture) + " ClkToVpp=" + ClkToVpp.ToString(CultureInfo.InvariantCulture) + " IoToVcc=" + IoToVcc.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CDeactivation)action;
            RstToClk = other.RstToClk;
            ClkToVpp = other.ClkToVpp;
            IoToVcc = other.IoToVcc;
        }
    }
}
