// Stand-in for the SDK's decoded answer of an ISO 15693 card
// (MPSDK.SmartCard.P14443_3.TypeVicinity.VicinityResponse): its flags byte, then what each
// command adds.
using System;

namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public class VicinityResponse
    {
        public VicinityResponse(byte flags)
        {
            Flags = flags;
        }

        public byte Flags { get; private set; }

        public override string ToString()
        {
            return "Flags = " + Flags.ToString("X2") + Environment.NewLine;
        }
    }
}
