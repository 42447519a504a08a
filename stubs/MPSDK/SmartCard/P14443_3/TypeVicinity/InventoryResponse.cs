// Stand-in for the SDK's answer to an ISO 15693 Inventory
// (MPSDK.SmartCard.P14443_3.TypeVicinity.InventoryResponse).
using System;

namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public class InventoryResponse : VicinityResponse
    {
        public InventoryResponse(byte flags, byte dsfid, string uid)
            : base(flags)
        {
            Dsfid = dsfid;
            Uid = uid;
        }

        public byte Dsfid { get; private set; }

        public string Uid { get; private set; }

        public override string ToString()
        {
            return base.ToString() + "DSFID = " + Dsfid.ToString("X2") + Environment.NewLine + "UID = " + Uid;
        }
    }
}
