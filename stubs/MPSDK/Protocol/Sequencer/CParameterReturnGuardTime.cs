// Stand-in for the SDK's sequencer action for the guard time between characters received from the
// card, in etu, with extra clock cycles (MPSDK.Protocol.Sequencer.CParameterReturnGuardTime).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParameterReturnGuardTime : CSeqActionBase
    {
        private int _returnGuardTimeValue = 12;
        private int _additionalValue = 0;

        public CParameterReturnGuardTime()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterReturnGuardTime(ICoupler coupler)
        {
        }

        public int ReturnGuardTimeMin
        {
            get { return 0; }
        }

        public int ReturnGuardTimeMax
        {
            get { return 255; }
        }

        public int ReturnGuardTimeValue
        {
            get { return _returnGuardTimeValue; }
            set { _returnGuardTimeValue = value; OnPropertyChanged(); }
        }

        public int AdditionalValue
        {
            get { return _additionalValue; }
            set { _additionalValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "RETURN_GUARD_TIME ReturnGuardTimeValue=" + ReturnGuardTimeValue.ToString(CultureInfo.InvariantCulture) + " AdditionalValue=" + AdditionalValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterReturnGuardTime)action;
            ReturnGuardTimeValue = other.ReturnGuardTimeValue;
            AdditionalValue = other.AdditionalValue;
        }
    }
}
