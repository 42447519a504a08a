// Stand-in for the SDK's answer to a FeliCa Read Without Encryption
// (MPSDK.SmartCard.FeliCa.FeliCaReadResponse): the status flags and the blocks read.
using System;
using System.Collections.Generic;
using System.Linq;
using MPModel.Conversions;

namespace MPSDK.SmartCard.FeliCa
{
    public class FeliCaReadResponse : FeliCaWriteResponse
    {
        private readonly List<byte[]> _blocks;

        public FeliCaReadResponse(byte statusByte1, byte statusByte2, List<byte[]> blocks)
            : base(statusByte1, statusByte2)
        {
            _blocks = blocks;
        }

        /// <summary>
        /// The data of every block read, one after the other.
        /// </summary>
        public IEnumerable<byte> GetAllData()
        {
            return _blocks.SelectMany(block => block);
        }

        public override string ToString()
        {
            return base.ToString() + Environment.NewLine + "Number of Blocks: " + _blocks.Count
                + string.Concat(_blocks.Select((block, i) => Environment.NewLine + "Block " + i + ": " + block.ConvertBytesToHexString()));
        }
    }
}
