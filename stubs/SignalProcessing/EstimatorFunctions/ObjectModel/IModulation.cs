// Stand-in for the figures every measured modulation has
// (SignalProcessing.EstimatorFunctions.ObjectModel.IModulation): overshoot and undershoot after the
// rising edge, in percent of the modulation's step.
namespace SignalProcessing.EstimatorFunctions.ObjectModel
{
    public interface IModulation
    {
        double OvershootAfterRisingEdge { get; }

        double UndershootAfterRisingEdge { get; }
    }
}
