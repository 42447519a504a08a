// Stand-in for the SDK's contactless CRCs (MPSDK.SmartCard.P14443_3.CCrc): CRC_A and CRC_B of
// ISO/IEC 14443-3 and the FeliCa CRC, as hex text in the order the bytes are sent.
namespace MPSDK.SmartCard.P14443_3
{
    public class CCrc
    {
        /// <summary>
        /// CRC_A: initial value 6363, least significant byte first.
        /// </summary>
        public string getCrcA(byte[] data)
        {
            int crc = Reflected(data, 0x6363);
            return string.Format("{0:X2}{1:X2}", crc & 0xFF, crc >> 8);
        }

        /// <summary>
        /// CRC_B: initial value FFFF, complemented, least significant byte first.
        /// </summary>
        public string getCrcB(byte[] data)
        {
            int crc = ~Reflected(data, 0xFFFF) & 0xFFFF;
            return string.Format("{0:X2}{1:X2}", crc & 0xFF, crc >> 8);
        }

        /// <summary>
        /// FeliCa CRC: CRC-16/CCITT with initial value 0000, most significant byte first.
        /// </summary>
        public string getCrcFelica(byte[] data)
        {
            int crc = 0;
            foreach (byte b in data)
            {
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return crc.ToString("X4");
        }

        private static int Reflected(byte[] data, int crc)
        {
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1;
            }
            return crc;
        }
    }
}
