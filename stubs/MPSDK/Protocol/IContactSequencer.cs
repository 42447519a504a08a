// Stand-in for the SDK's contact sequencer (MPSDK.Protocol.IContactSequencer): sequences of
// actions that the instrument plays on the contact interface.
using System.Collections.Generic;
using MPSDK.Protocol.Sequencer;

namespace MPSDK.Protocol
{
    public interface IContactSequencer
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

        void AddToSequence(int sequenceId, string command);

        /// <summary>
        /// Plays the sequence; timeout in ms, 0 returns at once, -1 waits until the end.
        /// </summary>
        void ExecuteSequence(int sequenceId, int timeout);
    }
}
