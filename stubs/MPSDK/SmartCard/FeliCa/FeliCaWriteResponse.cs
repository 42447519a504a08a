// Stand-in for the SDK's answer to a FeliCa Write Without Encryption
// (MPSDK.SmartCard.FeliCa.FeliCaWriteResponse): the two status flags.
using System;

namespace MPSDK.SmartCard.FeliCa
{
    public class FeliCaWriteResponse
    {
        public FeliCaWriteResponse(byte statusByte1, byte statusByte2)
        {
            StatusByte1 = statusByte1;
            StatusByte2 = statusByte2;
        }

        public byte StatusByte1 { get; private set; }

        public byte StatusByte2 { get; private set; }

        public override string ToString()
        {
            return "Status Flag 1: " + StatusByte1.ToString("X2") + Environment.NewLine + "Status Flag 2: " + StatusByte2.ToString("X2");
        }
    }
}
