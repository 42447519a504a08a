// Stand-in for the SDK's sequencer action for a number of bytes read from an I²C address
// (MPSDK.Protocol.Sequencer.CExchgI2cReceive).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CExchgI2cReceive : CSeqActionBase
    {
        private int _address = 0;
        private int _nbCharacters = 1;

        public CExchgI2cReceive()
        {
        }

        public int AddressMax
        {
            get { return 127; }
        }

        public int NbCharMin
        {
            get { return 1; }
        }

        public int NbCharMax
        {
            get { return 256; }
        }

        public int Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged(); }
        }

        public int NbCharacters
        {
            get { return _nbCharacters; }
            set { _nbCharacters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "I2C_READ Address=" + Address.ToString(CultureInfo.InvariantCulture) + " NbCharacters=" + NbCharacters.ToString(CultureInfo.InvariantCulture); }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgI2cReceive)action;
            Address = other.Address;
            NbCharacters = other.NbCharacters;
        }
    }
}
