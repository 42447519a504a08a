// Stand-in for the SDK's sequencer action for a burst of current and voltage measurements on pins
// (MPSDK.Protocol.Sequencer.CMeasureBurst).
using System.Globalization;
using MPSDK.Scope;
using MPSDK.SmartCard;

namespace MPSDK.Protocol.Sequencer
{
    public class CMeasureBurst : CSeqActionBase
    {
        private EPin _pin = EPin.VCC;
        private ECurrentRange _range = ECurrentRange.CURRENT_RANGE_1A;
        private EPin _pinVoltage = EPin.NONE;
        private bool _enablePeriod = false;
        private int _period = 20;
        private bool _enableSampleCount = false;
        private EBurstSampleCount _sampleCount = EBurstSampleCount.BURST_32K_SAMPLES;

        public CMeasureBurst()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CMeasureBurst(ICoupler coupler)
        {
        }

        public EPin Pin
        {
            get { return _pin; }
            set { _pin = value; OnPropertyChanged(); }
        }

        public ECurrentRange Range
        {
            get { return _range; }
            set { _range = value; OnPropertyChanged(); }
        }

        public EPin PinVoltage
        {
            get { return _pinVoltage; }
            set { _pinVoltage = value; OnPropertyChanged(); }
        }

        public bool EnablePeriod
        {
            get { return _enablePeriod; }
            set { _enablePeriod = value; OnPropertyChanged(); }
        }

        public int Period
        {
            get { return _period; }
            set { _period = value; OnPropertyChanged(); }
        }

        public bool EnableSampleCount
        {
            get { return _enableSampleCount; }
            set { _enableSampleCount = value; OnPropertyChanged(); }
        }

        public EBurstSampleCount SampleCount
        {
            get { return _sampleCount; }
            set { _sampleCount = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "MEASURE_BURST Pin=" + Pin + " Range=" + Range + " PinVoltage=" + PinVoltage + " EnablePeriod=" + EnablePeriod + " Period=" + Period.ToString(CultureInfo.InvariantCulture) + " EnableSampleCount=" + EnableSampleCount + " SampleCount=" + SampleCount; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CMeasureBurst)action;
            Pin = other.Pin;
            Range = other.Range;
            PinVoltage = other.PinVoltage;
            EnablePeriod = other.EnablePeriod;
            Period = other.Period;
            EnableSampleCount = other.EnableSampleCount;
            SampleCount = other.SampleCount;
        }
    }
}
