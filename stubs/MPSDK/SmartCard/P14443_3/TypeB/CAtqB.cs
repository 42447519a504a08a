// Stand-in for the SDK's Type B answer to request (MPSDK.SmartCard.P14443_3.TypeB.CAtqB): "50",
// the PUPI, the application data, the protocol info (3 bytes, 4 when extended) and CRC_B.
using System.Linq;
using MPModel.Conversions;

namespace MPSDK.SmartCard.P14443_3.TypeB
{
    public class CAtqB
    {
        private readonly byte[] _bytes;

        public CAtqB(string atqb)
        {
            _bytes = atqb.ConvertHexStringToBytes();
            ProtocolInfo = new CProtocolInfo(_bytes.Skip(9).Take(_bytes.Length - 11).ToArray());
        }

        public CProtocolInfo ProtocolInfo { get; private set; }

        public byte[] GetPUPI()
        {
            return _bytes.Skip(1).Take(4).ToArray();
        }

        public byte[] GetApplicationData()
        {
            return _bytes.Skip(5).Take(4).ToArray();
        }

        public byte[] GetCRC_B()
        {
            return _bytes.Skip(_bytes.Length - 2).ToArray();
        }

        public class CProtocolInfo
        {
            private readonly byte[] _bytes;

            public CProtocolInfo(byte[] bytes)
            {
                _bytes = bytes;
            }

            public byte[] GetBytes()
            {
                return _bytes;
            }

            /// <summary>
            /// The second byte: the maximum frame size code (high nibble) and the protocol type.
            /// </summary>
            public byte GetProtocolTypeAndMaxFrameSize()
            {
                return _bytes.Length > 1 ? _bytes[1] : (byte)0;
            }
        }
    }
}
