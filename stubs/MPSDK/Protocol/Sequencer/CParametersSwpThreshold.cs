// Stand-in for the SDK's sequencer action for the SWP detection threshold, in mV
// (MPSDK.Protocol.Sequencer.CParametersSwpThreshold).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CParametersSwpThreshold : CSeqActionBase
    {
        private int _thresholdValue = 900;
        private int _thresholdMin = 0;
        private int _thresholdMax = 3000;

        public CParametersSwpThreshold()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParametersSwpThreshold(ICoupler coupler)
        {
        }

        public int ThresholdValue
        {
            get { return _thresholdValue; }
            set { _thresholdValue = value; OnPropertyChanged(); }
        }

        public int ThresholdMin
        {
            get { return _thresholdMin; }
            set { _thresholdMin = value; OnPropertyChanged(); }
        }

        public int ThresholdMax
        {
            get { return _thresholdMax; }
            set { _thresholdMax = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "SWP_THRESHOLD ThresholdValue=" + ThresholdValue.ToString(CultureInfo.InvariantCulture) + " ThresholdMin=" + ThresholdMin.ToString(CultureInfo.InvariantCulture) + " ThresholdMax=" + ThresholdMax.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParametersSwpThreshold)action;
            ThresholdValue = other.ThresholdValue;
            ThresholdMin = other.ThresholdMin;
            ThresholdMax = other.ThresholdMax;
        }
    }
}
