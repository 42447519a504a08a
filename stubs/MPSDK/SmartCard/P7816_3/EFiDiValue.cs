// Stand-in for the SDK's ISO/IEC 7816-3 Fi and Di codes (MPSDK.SmartCard.P7816_3.EFiValue and
// EDiValue): each value is the 4-bit code of the factor. The spellings of one code share it.
namespace MPSDK.SmartCard.P7816_3
{
    public enum EFiValue
    {
        E372 = 0,
        E372_5MHz = 1,
        Fi372 = E372_5MHz,
        E558 = 2,
        E744 = 3,
        E1116 = 4,
        E1488 = 5,
        E1860 = 6,
        E512 = 9,
        E768 = 10,
        E1024 = 11,
        E1536 = 12,
        E2048 = 13
    }

    public enum EDiValue
    {
        DI_1 = 1,
        Di_1 = DI_1,
        DI_2 = 2,
        DI_4 = 3,
        DI_8 = 4,
        DI_16 = 5,
        DI_32 = 6,
        DI_64 = 7,
        DI_12 = 8,
        DI_20 = 9
    }
}
