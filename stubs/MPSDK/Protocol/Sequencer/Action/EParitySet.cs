// Stand-in for the SDK's parities a sequence applies to the characters
// (MPSDK.Protocol.Sequencer.Action.EParitySet).
namespace MPSDK.Protocol.Sequencer.Action
{
    public enum EParitySet
    {
        Even,
        Odd
    }
}
