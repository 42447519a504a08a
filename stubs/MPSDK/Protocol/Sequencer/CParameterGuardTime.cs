// Stand-in for the SDK's sequencer action for the guard time between characters sent to the card,
// in etu, with extra clock cycles (MPSDK.Protocol.Sequencer.CParameterGuardTime).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterGuardTime : CSeqActionBase
    {
        private int _guardTimeValue = 12;
        private int _additionalValue = 0;

        public CParameterGuardTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterGuardTime(ICoupler coupler)
        {
        }

        public int GuardTimeMax
        {
            get { return 255; }
        }

        public int GuardTimeValue
        {
            get { return _guardTimeValue; }
            set { _guardTimeValue = value; OnPropertyChanged(); }
        }

        public int AdditionalValue
        {
            get { return _additionalValue; }
            set { _additionalValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "GUARD_TIME GuardTimeValue=" + GuardTimeValue.ToString(CultureInfo.InvariantCulture) + " AdditionalValue=" + AdditionalValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterGuardTime)action;
            GuardTimeValue = other.GuardTimeValue;
            AdditionalValue = other.AdditionalValue;
        }
    }
}
