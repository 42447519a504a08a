// Stand-in for one action of a sequence of the instrument's sequencer
// (MPSDK.Protocol.ISequenceAction).
namespace MPSDK.Protocol
{
    public interface ISequenceAction
    {
        /// <summary>
        /// The action as the sequencer reads it.
        /// </summary>
        string Command { get; }
    }
}
