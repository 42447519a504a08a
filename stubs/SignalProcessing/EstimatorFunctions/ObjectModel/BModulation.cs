// Stand-in for the measured modulation of an ISO/IEC 14443 Type B field
// (SignalProcessing.EstimatorFunctions.ObjectModel.BModulation): V1 the unmodulated level (V), the
// fall and rise times tf, tr (s), the modulation index and the shoots after each edge (% of the
// step).
namespace SignalProcessing.EstimatorFunctions.ObjectModel
{
    public class BModulation : IModulation
    {
        public double V1 { get; set; }

        public double Tf { get; set; }

        public double Tr { get; set; }

        public double Modulation { get; set; }

        public double OvershootAfterFallingEdge { get; set; }

        public double UndershootAfterFallingEdge { get; set; }

        public double OvershootAfterRisingEdge { get; set; }

        public double UndershootAfterRisingEdge { get; set; }
    }
}
