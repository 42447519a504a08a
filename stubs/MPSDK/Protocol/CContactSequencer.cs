// Part of the instrument stand-in: its contact sequencer (the SDK's IContactSequencer). Each
// sequence opened gets the next id and keeps the actions added to it, in order; opening, adding,
// running and closing are written into the instrument's journal.
using System;
using System.Collections.Generic;
using System.Linq;
using MPSDK.Coupler;
using MPSDK.Protocol.Sequencer;

namespace MPSDK.Protocol
{
    public class CContactSequencer : IContactSequencer
    {
        private readonly CCoupler _coupler;
        private readonly Dictionary<int, List<string>> _sequences = new Dictionary<int, List<string>>();
        private int _lastId;

        public CContactSequencer(CCoupler coupler)
        {
            _coupler = coupler;
            AvailableCommands = new List<ESeqAction>();
        }

        /// <summary>
        /// None until the creator of the instrument adds the actions it plays.
        /// </summary>
        public ICollection<ESeqAction> AvailableCommands { get; private set; }

        /// <summary>
        /// The actions of each sequence still open, by id.
        /// </summary>
        public IDictionary<int, List<string>> OpenSequences
        {
            get { return _sequences; }
        }

        public int OpenSequence()
        {
            var id = ++_lastId;
            _sequences[id] = new List<string>();
            _coupler.Record("OpenSequence", id);
            return id;
        }

        public void CloseLastSequence()
        {
            _coupler.Record("CloseLastSequence");
            if (_sequences.Count > 0)
                _sequences.Remove(_sequences.Keys.Max());
        }

        public void CloseSequence(int sequenceId)
        {
            _coupler.Record("CloseSequence", sequenceId);
            _sequences.Remove(sequenceId);
        }

        public void AddToSequence(int sequenceId, string command)
        {
            _coupler.Record("AddToSequence", sequenceId, command);
            GetSequence(sequenceId).Add(command);
        }

        /// <summary>
        /// Plays the actions of the sequence; the timeout is in ms, 0 returns at once and -1 waits
        /// until the end.
        /// </summary>
        public void ExecuteSequence(int sequenceId, int timeout)
        {
            _coupler.Record("ExecuteSequence", sequenceId, timeout, string.Join("; ", GetSequence(sequenceId)));
        }

        private List<string> GetSequence(int sequenceId)
        {
            List<string> sequence;
            if (!_sequences.TryGetValue(sequenceId, out sequence))
                throw new InvalidOperationException("Sequence " + sequenceId + " is not open");
            return sequence;
        }
    }
}
