// Stand-in for the SDK's contactless reader sequencer
// (MPSDK.Protocol.Sequencer.Contactless.IContactlessSequencer): sequences of RF actions that the
// instrument plays as a reader.
using System.Collections.Generic;

// Stand-in for the SDK's contactless reader sequencer (MPSDK.Protocol.Sequencer.Contactless.IContactlessSequencer).
namespace MPSDK.Protocol.Sequencer.Contactless
{
    public interface IContactlessSequencer
    {
        /// <summary>
        /// The actions this instrument's sequencer can play.
        /// </summary>
        ICollection<ESeqAction> AvailableCommands { get; }

        /// <summary>
        /// Opens a new sequence and returns its id.
        /// </summary>
        int OpenSequence();

        void CloseLastSequence();

        void CloseSequence(int sequenceId);

        void AddToSequence(int sequenceId, ISequenceAction action);

        /// <summary>
        /// Plays the sequence; timeout in ms.
        /// </summary>
        void ExecuteSequence(int sequenceId, int timeout);
    }
}
