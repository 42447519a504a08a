// Stand-in for the measured pause of an ISO/IEC 15693 field
// (SignalProcessing.EstimatorFunctions.ObjectModel.VicinityModulation): V1 the unmodulated level
// (V), the times t1 to t4 (s) and the shoots (% of the step).
namespace SignalProcessing.EstimatorFunctions.ObjectModel
{
    public class VicinityModulation : IModulation
    {
        public double V1 { get; set; }

        public double T1 { get; set; }

        public double T2 { get; set; }

        public double T3 { get; set; }

        public double T4 { get; set; }

        public double OvershootAfterFallingEdge { get; set; }

        public double OvershootAfterRisingEdge { get; set; }

        public double UndershootAfterRisingEdge { get; set; }
    }
}
