// Stand-in for the measured pause of an ISO/IEC 14443 Type A field above 106 kbit/s
// (SignalProcessing.EstimatorFunctions.ObjectModel.AHighDataRateModulation): the times t1, t5, t6
// in ms (the plug-in multiplies them by 1e6 to show ns) and the shoots (% of the step).
namespace SignalProcessing.EstimatorFunctions.ObjectModel
{
    public class AHighDataRateModulation : IModulation
    {
        public double T1 { get; set; }

        public double T5 { get; set; }

        public double T6 { get; set; }

        public double OvershootAfterFallingEdge { get; set; }

        public double OvershootAfterRisingEdge { get; set; }

        public double UndershootAfterRisingEdge { get; set; }
    }
}
