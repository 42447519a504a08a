// Stand-in for the SDK's ISO 15693 inventory slot counts
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EVicinityNumberOfSlots) and their names
// (VicinityNbSlotsExtension).
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EVicinityNumberOfSlots
    {
        One = 1,
        Sixteen = 16
    }

    public static class VicinityNbSlotsExtension
    {
        public static string Name(EVicinityNumberOfSlots nbSlots)
        {
            return nbSlots == EVicinityNumberOfSlots.One ? "1 slot" : "16 slots";
        }
    }
}
