// Stand-in for the SDK's burst measurement of the contact interface (MPSDK.Scope.IBurstMeasure).
namespace MPSDK.Scope
{
    public interface IBurstMeasure
    {
        /// <summary>
        /// The pins whose current can be measured.
        /// </summary>
        CMeasurePin[] CurrentPinAvailable { get; }

        /// <summary>
        /// The pins whose voltage can be measured.
        /// </summary>
        CMeasurePin[] VoltagePinAvailable { get; }
    }
}
