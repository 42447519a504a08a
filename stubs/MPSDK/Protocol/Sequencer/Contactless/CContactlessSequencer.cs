// Part of the instrument stand-in: its contactless reader sequencer (the SDK's
// IContactlessSequencer). It keeps its sequences as the contact sequencer does; each action added
// is written as its description.
using MPSDK.Coupler;

namespace MPSDK.Protocol.Sequencer.Contactless
{
    public class CContactlessSequencer : CContactSequencer, IContactlessSequencer
    {
        public CContactlessSequencer(CCoupler coupler)
            : base(coupler)
        {
        }

        public void AddToSequence(int sequenceId, ISequenceAction action)
        {
            AddToSequence(sequenceId, CActionText.Describe(action));
        }
    }
}
