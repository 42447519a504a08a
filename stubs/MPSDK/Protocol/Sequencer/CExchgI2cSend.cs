// Stand-in for the SDK's sequencer action for bytes written to an I²C address, in hex
// (MPSDK.Protocol.Sequencer.CExchgI2cSend).
using System.Globalization;

namespace MPSDK.Protocol.Sequencer
{
    public class CExchgI2cSend : CSeqActionBase
    {
        private int _address = 0;
        private string _characters = "";

        public CExchgI2cSend()
        {
        }

        public int AddressMax
        {
            get { return 127; }
        }

        public int MaxFrameSize
        {
            get { return 256; }
        }

        public int Address
        {
            get { return _address; }
            set { _address = value; OnPropertyChanged(); }
        }

        public string Characters
        {
            get { return _characters; }
            set { _characters = value; OnPropertyChanged(); }
        }

        public override string Command
        {
            get { return "I2C_WRITE Address=" + Address.ToString(CultureInfo.InvariantCulture) + " Characters=" + Characters; }
        }

        public override void Copy(CSeqActionBase action)
        {
            var other = (CExchgI2cSend)action;
            Address = other.Address;
            Characters = other.Characters;
        }
    }
}
