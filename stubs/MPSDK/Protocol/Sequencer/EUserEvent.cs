// Stand-in for the SDK's user events a sequence raises (MPSDK.Protocol.Sequencer.EUserEvent).
namespace MPSDK.Protocol.Sequencer
{
    public enum EUserEvent
    {
        Event1,
        Event2,
        Event3,
        Event4
    }
}
