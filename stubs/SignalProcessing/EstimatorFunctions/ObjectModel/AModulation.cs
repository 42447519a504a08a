// Stand-in for the measured pause of an ISO/IEC 14443 Type A field at 106 kbit/s
// (SignalProcessing.EstimatorFunctions.ObjectModel.AModulation): V1 the unmodulated level (V), the
// times t1 to t4 (s), the ringing level and the shoots (% of the step).
namespace SignalProcessing.EstimatorFunctions.ObjectModel
{
    public class AModulation : IModulation
    {
        public double V1 { get; set; }

        public double T1 { get; set; }

        public double T2 { get; set; }

        public double T3 { get; set; }

        public double T4 { get; set; }

        public double RingingLevel { get; set; }

        public double OvershootAfterFallingEdge { get; set; }

        public double OvershootAfterRisingEdge { get; set; }

        public double UndershootAfterRisingEdge { get; set; }
    }
}
