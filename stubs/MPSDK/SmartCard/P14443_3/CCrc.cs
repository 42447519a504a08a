// Stand-in for the SDK's contactless frame checks (MPSDK.SmartCard.P14443_3.CCrc): the CRC_A and
// CRC_B of ISO/IEC 14443-3 and the FeliCa CRC, as the hex text of the two bytes in the order they
// are sent.
using MPModel.Conversions;

namespace MPSDK.SmartCard.P14443_3
{
    public class CCrc
    {
        /// <summary>
        /// CRC_A: reflected CRC-16 (0x8408), initial value 6363, low byte first.
        /// </summary>
        public string getCrcA(byte[] data)
        {
            return LowByteFirst(Reflected(data, 0x6363));
        }

        /// <summary>
        /// CRC_B: reflected CRC-16 (0x8408), initial value FFFF, complemented, low byte first.
        /// </summary>
        public string getCrcB(byte[] data)
        {
            return LowByteFirst((ushort)~Reflected(data, 0xFFFF));
        }

        /// <summary>
        /// FeliCa: CRC-16 (0x1021), initial value 0000, high byte first.
        /// </summary>
        public string getCrcFelica(byte[] data)
        {
            int crc = 0;
            foreach (var b in data)
            {
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (crc << 1) ^ 0x1021 : crc << 1;
            }
            return CHexTools.ByteToHex((byte)(crc >> 8)) + CHexTools.ByteToHex((byte)crc);
        }

        private static ushort Reflected(byte[] data, int crc)
        {
            foreach (var b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1;
            }
            return (ushort)crc;
        }

        private static string LowByteFirst(ushort crc)
        {
            return CHexTools.ByteToHex((byte)crc) + CHexTools.ByteToHex((byte)(crc >> 8));
        }
    }
}
