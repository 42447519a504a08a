// Stand-in for the SDK's sequencer action for the input low and high thresholds of the I/O line, in
// mV (MPSDK.Protocol.Sequencer.Action.CParameterVilVih).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer.Action
{
    public class CParameterVilVih : CSeqActionBase
    {
        private int _vilValue = 800;
        private int _vihValue = 2000;

        public CParameterVilVih()
        {
        }

        /// <summary>
        /// The action with the limits of this instrument; the stand-in has one set of limits.
        /// </summary>
        public CParameterVilVih(ICoupler coupler)
        {
        }

        public int VilMini
        {
            get { return 0; }
        }

        public int VilMaxi
        {
            get { return 6000; }
        }

        public int VihMini
        {
            get { return 0; }
        }

        public int VihMaxi
        {
            get { return 6000; }
        }

        public int VilValue
        {
            get { return _vilValue; }
            set { _vilValue = value; OnPropertyChanged(); }
        }

        public int VihValue
        {
            get { return _vihValue; }
            set { _vihValue = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "VIL_VIH VilValue=" + VilValue.ToString(CultureInfo.InvariantCulture) + " VihValue=" + VihValue.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CParameterVilVih)action;
            VilValue = other.VilValue;
            VihValue = other.VihValue;
        }
    }
}
