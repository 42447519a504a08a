// Stand-in for the SDK's ISO 15693 subcarrier counts
// (MPSDK.MPCom.Enumeration.ContactLess.Vicinity.EClVccSubCarrier); the spellings of one count
// share its value.
namespace MPSDK.MPCom.Enumeration.ContactLess.Vicinity
{
    public enum EClVccSubCarrier
    {
        eONE_SUBCARRIER = 0,
        ClVicFourOverOne = eONE_SUBCARRIER,
        ClVccOneSubcarrier = eONE_SUBCARRIER,
        eTWO_SUBCARRIERS = 1,
        ClVccTwoSubcarriers = eTWO_SUBCARRIERS
    }
}
