// Stand-in for the SDK's FeliCa protocol layer (MPSDK.Protocol.RFeliCa.IRFeliCa).
using System.Collections.Generic;
using MPSDK.SmartCard.FeliCa;

namespace MPSDK.Protocol.RFeliCa
{
    public interface IRFeliCa : IR14443
    {
        /// <summary>
        /// [0] the number of bytes of the answer, [1] the answer as hex.
        /// </summary>
        string[] FelicaPollingCommand(string systemCode, string requestCode, int timeSlot);

        /// <summary>
        /// Reads blocks of the card last polled. Service codes are given in the card's byte
        /// order; each block list element is 4 bytes: 0, block number high and low byte, then the
        /// flags (0x80 for the 2-byte form, access mode, order in the service code list).
        /// </summary>
        FeliCaReadResponse FeliCaReadWithoutEncryption(byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList);

        FeliCaReadResponse FeliCaReadWithoutEncryption(string idm, byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList);

        FeliCaWriteResponse FeliCaWriteWithoutEncryption(byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList, List<byte[]> blockData);

        FeliCaWriteResponse FeliCaWriteWithoutEncryption(string idm, byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList, List<byte[]> blockData);

        /// <summary>
        /// Preamble, sync code and data present (1) or not (0), then the preamble length in bits.
        /// </summary>
        int[] FrameFelicaOption { set; }
    }
}
