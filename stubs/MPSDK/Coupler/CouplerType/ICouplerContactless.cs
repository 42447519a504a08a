// Stand-in for the SDK's contactless instrument features (MPSDK.Coupler.CouplerType.ICouplerContactless).
using System.Collections;

namespace MPSDK.Coupler.CouplerType
{
    public interface ICouplerContactless
    {
        /// <summary>
        /// The card types the instrument can emulate (MPCom CClCardType values).
        /// </summary>
        IEnumerable GetCardEmulationCardType();

        /// <summary>
        /// True when the card emulation can wait for a trigger input.
        /// </summary>
        bool CardEmulationSequencerWaitTrigInAvailable { get; }
    }
}
