// Stand-in for the SDK's ISO 15693 subcarrier counts
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccSubCarrier).
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccSubCarrier
    {
        eONE_SUBCARRIER = 0,
        eTWO_SUBCARRIERS = 1
    }
}
