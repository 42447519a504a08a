// Stand-in for the SDK's ways an action waits for the instrument
// (MPSDK.Protocol.Sequencer.EExecutionMode).
namespace MPSDK.Protocol.Sequencer
{
    public enum EExecutionMode
    {
        NonBlocking,
        Blocking
    }
}
