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

        void AddToSequence(int sequenceId, string command);
    }
}
