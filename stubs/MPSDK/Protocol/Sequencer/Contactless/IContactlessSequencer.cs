// Stand-in for the SDK's contactless reader sequencer (MPSDK.Protocol.Sequencer.Contactless.IContactlessSequencer).
namespace MPSDK.Protocol.Sequencer.Contactless
{
    public interface IContactlessSequencer
    {
        void CloseLastSequence();
    }
}
