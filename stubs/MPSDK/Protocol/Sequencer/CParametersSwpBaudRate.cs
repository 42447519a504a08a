// Stand-in for the SDK's sequencer action for the SWP baud rate, in kbit/s
// (MPSDK.Protocol.Sequencer.CParametersSwpBaudRate).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParametersSwpBaudRate : CSeqActionBase
    {
        private int _baudRateValue = 1600;
        private int _baudRateMin = 106;
        private int _bauRateMax = 1700;

        public CParametersSwpBaudRate()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParametersSwpBaudRate(ICoupler coupler)
        {
        }

        public int BaudRateValue
        {
            get { return _baudRateValue; }
            set { _baudRateValue = value; OnPropertyChanged(); }
        }

        public int BaudRateMin
        {
            get { return _baudRateMin; }
            set { _baudRateMin = value; OnPropertyChanged(); }
        }

        public int BauRateMax
        {
            get { return _bauRateMax; }
            set { _bauRateMax = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_BAUDRATE BaudRateValue=" + BaudRateValue.ToString(CultureInfo.InvariantCulture) + " BaudRateMin=" + BaudRateMin.ToString(CultureInfo.InvariantCulture) + " BauRateMax=" + BauRateMax.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParametersSwpBaudRate)action;
            BaudRateValue = other.BaudRateValue;
            BaudRateMin = other.BaudRateMin;
            BauRateMax = other.BauRateMax;
        }
    }
}
