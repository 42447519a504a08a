// Stand-in for the SDK's sequencer action for a wait for an event of the instrument, or for a
// number of characters (MPSDK.Protocol.Sequencer.Action.CWaitEvent).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer.Action
{
    public class CWaitEvent : CSeqActionBase
    {
        private EWaitEvent _waitEvent = EWaitEvent.UNKNOWN;
        private int _nbCharacters = 0;

        public CWaitEvent()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CWaitEvent(ICoupler coupler)
        {
        }

        public int NbCharactersMin
        {
            get { return 0; }
        }

        public int NbCharactersMax
        {
            get { return 65535; }
        }

        public EWaitEvent WaitEvent
        {
            get { return _waitEvent; }
            set { _waitEvent = value; OnPropertyChanged(); }
        }

        public int NbCharacters
        {
            get { return _nbCharacters; }
            set { _nbCharacters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "WAIT_EVENT WaitEvent=" + WaitEvent + " NbCharacters=" + NbCharacters.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CWaitEvent)action;
            WaitEvent = other.WaitEvent;
            NbCharacters = other.NbCharacters;
        }
    }
}
