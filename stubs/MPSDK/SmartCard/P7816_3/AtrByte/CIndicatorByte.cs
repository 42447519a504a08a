// Stand-in for what the SDK's ATR format bytes T0 and TDi have in common
// (MPSDK.SmartCard.P7816_3.AtrByte): the high nibble tells which of TA, TB, TC, TD of the next level
// follow.
namespace MPSDK.SmartCard.P7816_3.AtrByte
{
    public abstract class CIndicatorByte : IAtrByte
    {
        private readonly byte _value;

        protected CIndicatorByte(byte value)
        {
            _value = value;
        }

        public bool TAPresent { get { return (_value & 0x10) != 0; } }

        public bool TBPresent { get { return (_value & 0x20) != 0; } }

        public bool TCPresent { get { return (_value & 0x40) != 0; } }

        public bool TDPresent { get { return (_value & 0x80) != 0; } }

        public IAtrByte TA { get; set; }

        public IAtrByte TB { get; set; }

        public IAtrByte TC { get; set; }

        public IAtrByte TD { get; set; }

        public byte GetAtrByte()
        {
            return _value;
        }

        protected int LowNibble { get { return _value & 0x0F; } }
    }
}
