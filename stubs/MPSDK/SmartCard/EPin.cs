// Stand-in for the SDK's contacts of a smart card and auxiliary pins (MPSDK.SmartCard.EPin).
namespace MPSDK.SmartCard
{
    public enum EPin
    {
        NONE = 0,
        C1 = 1,
        C2 = 2,
        C3 = 3,
        C4 = 4,
        C5 = 5,
        C6 = 6,
        C7 = 7,
        C8 = 8,
        VCC = 9,
        AUX2 = 10
    }
}
