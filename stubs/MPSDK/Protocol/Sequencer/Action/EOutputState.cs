// Stand-in for the SDK's states of an output signal of the sequencer
// (MPSDK.Protocol.Sequencer.Action.EOutputState).
namespace MPSDK.Protocol.Sequencer.Action
{
    public enum EOutputState
    {
        LOW,
        HIGH
    }
}
