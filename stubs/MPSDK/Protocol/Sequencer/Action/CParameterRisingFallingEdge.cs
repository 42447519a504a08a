// Stand-in for the SDK's sequencer action for the rising and falling times of a contact, in ns
// (MPSDK.Protocol.Sequencer.Action.CParameterRisingFallingEdge).
using System.Globalization;
using MPSDK.SmartCard;

namespace MPSDK.Protocol.Sequencer.Action
{
    public class CParameterRisingFallingEdge : CSeqActionBase
    {
        private EPin _parameterContact = EPin.C7;
        private int _parameterRisingEdge = 100;
        private int _parameterFallingEdge = 100;

        public CParameterRisingFallingEdge()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterRisingFallingEdge(ICoupler coupler)
        {
        }

        public int ParameterRisingEdgeMin
        {
            get { return 10; }
        }

        public int ParameterRisingEdgeMax
        {
            get { return 10000; }
        }

        public int ParameterFallingEdgeMin
        {
            get { return 10; }
        }

        public int ParameterFallingEdgeMax
        {
            get { return 10000; }
        }

        public EPin ParameterContact
        {
            get { return _parameterContact; }
            set { _parameterContact = value; OnPropertyChanged(); }
        }

        public int ParameterRisingEdge
        {
            get { return _parameterRisingEdge; }
            set { _parameterRisingEdge = value; OnPropertyChanged(); }
        }

        public int ParameterFallingEdge
        {
            get { return _parameterFallingEdge; }
            set { _parameterFallingEdge = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "RISING_FALLING_EDGE ParameterContact=" + ParameterContact + " ParameterRisingEdge=" + ParameterRisingEdge.ToString(CultureInfo.InvariantCulture) + " ParameterFallingEdge=" + ParameterFallingEdge.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterRisingFallingEdge)action;
            ParameterContact = other.ParameterContact;
            ParameterRisingEdge = other.ParameterRisingEdge;
            ParameterFallingEdge = other.ParameterFallingEdge;
        }
    }
}
