// Stand-in for the SDK's sequencer action for a user event raised by the sequence
// (MPSDK.Protocol.Sequencer.CUserEvent).
namespace MPSDK.Protocol.Sequencer
{
    public class CUserEvent : CSeqActionBase
    {
        private EUserEvent _userEvent = EUserEvent.Event1;

        public CUserEvent()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CUserEvent(ICoupler coupler)
        {
        }

        public EUserEvent UserEvent
        {
            get { return _userEvent; }
            set { _userEvent = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "USER_EVENT UserEvent=" + UserEvent; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CUserEvent)action;
            UserEvent = other.UserEvent;
        }
    }
}
