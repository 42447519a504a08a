// Stand-in for the SDK's sequencer action that forces a contact to a state
// (MPSDK.Protocol.Sequencer.CPinState).
using System.Collections.Generic;
using MPSDK.MPCom.Enumeration;
using MPSDK.SmartCard;

namespace MPSDK.Protocol.Sequencer
{
    public class CPinState : CSeqActionBase
    {
        private EPin _pin = EPin.C1;
        private EPinState _state = EPinState.LOW;
        private EExecutionMode _mode = EExecutionMode.NonBlocking;

        public CPinState()
        {
        }

        /// <summary>
        /// The action with the contacts of this instrument; the stand-in has one set of contacts.
        /// </summary>
        public CPinState(ICoupler coupler)
        {
        }

        public EPin Pin
        {
            get { return _pin; }
            set { _pin = value; OnPropertyChanged(); }
        }

        public EPinState State
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged(); }
        }

        public EExecutionMode Mode
        {
            get { return _mode; }
            set { _mode = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "PIN_CONTROL " + Pin + " " + State + " " + Mode; }
        }

        /// <summary>
        /// The states a contact can be forced to, by name: low or high.
        /// </summary>
        public static Dictionary<string, object> GetStateListFromPin(EPin pin)
        {
            return new Dictionary<string, object> { { EPinState.LOW.ToString(), EPinState.LOW }, { EPinState.HIGH.ToString(), EPinState.HIGH } };
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CPinState)action;
            Pin = other.Pin;
            State = other.State;
            Mode = other.Mode;
        }
    }
}
