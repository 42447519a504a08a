// Stand-in for the SDK's sequencer action for the output low and high levels of the I/O line, in mV
// (MPSDK.Protocol.Sequencer.Action.CParameterVolVoh).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer.Action
{
    public class CParameterVolVoh : CSeqActionBase
    {
        private int _volValue = 0;
        private int _vohValue = 5000;

        public CParameterVolVoh()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterVolVoh(ICoupler coupler)
        {
        }

        public int VolMini
        {
            get { return 0; }
        }

        public int VolMaxi
        {
            get { return 6000; }
        }

        public int VohMini
        {
            get { return 0; }
        }

        public int VohMaxi
        {
            get { return 6000; }
        }

        public int VolValue
        {
            get { return _volValue; }
            set { _volValue = value; OnPropertyChanged(); }
        }

        public int VohValue
        {
            get { return _vohValue; }
            set { _vohValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "VOL_VOH VolValue=" + VolValue.ToString(CultureInfo.InvariantCulture) + " VohValue=" + VohValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterVolVoh)action;
            VolValue = other.VolValue;
            VohValue = other.VohValue;
        }
    }
}
