// Stand-in for the SDK's answer to an ISO 15693 (Extended) Read Multiple Block
// (MPSDK.SmartCard.P14443_3.TypeVicinity.ReadMultipleBlockResponse): each block with its security
// status when the option flag asked for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public class ReadMultipleBlockResponse : VicinityResponse
    {
        public ReadMultipleBlockResponse(byte flags, List<DataReadBlock> blocks)
            : base(flags)
        {
            DataReadBlocks = blocks;
        }

        public List<DataReadBlock> DataReadBlocks { get; private set; }

        public override string ToString()
        {
            return base.ToString() + string.Join(Environment.NewLine, DataReadBlocks.Select(block =>
                (block.SecurityStatus.HasValue ? "Block Security Status = " + block.SecurityStatus.Value.ToString("X2") + ", " : string.Empty)
                + "Data = " + block.DataRead));
        }
    }
}
