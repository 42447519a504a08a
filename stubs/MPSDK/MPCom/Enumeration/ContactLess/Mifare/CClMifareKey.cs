// Stand-in for the SDK's MIFARE Classic key types offered to the user
// (MPSDK.MPCom.Enumeration.ContactLess.Mifare.CClMifareKey): key A first.
namespace MPSDK.MPCom.Enumeration.ContactLess.Mifare
{
    public class CClMifareKey
    {
        public static readonly CClMifareKey KEY_A = new CClMifareKey { Label = "Key A" };

        public static readonly CClMifareKey KEY_B = new CClMifareKey { Label = "Key B" };

        public static readonly CClMifareKey[] KeysList = { KEY_A, KEY_B };

        public string Label { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
