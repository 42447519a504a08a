// Stand-in for the SDK's ISO/IEC 14443 card identifiers (MPSDK.SmartCard.P14443_3.ECid).
using MPModel.Tools.Enums;

namespace MPSDK.SmartCard.P14443_3
{
    public enum ECid
    {
        [EnumDisplayName("0")] Cid0 = 0,
        [EnumDisplayName("1")] Cid1 = 1,
        [EnumDisplayName("2")] Cid2 = 2,
        [EnumDisplayName("3")] Cid3 = 3,
        [EnumDisplayName("4")] Cid4 = 4,
        [EnumDisplayName("5")] Cid5 = 5,
        [EnumDisplayName("6")] Cid6 = 6,
        [EnumDisplayName("7")] Cid7 = 7,
        [EnumDisplayName("8")] Cid8 = 8,
        [EnumDisplayName("9")] Cid9 = 9,
        [EnumDisplayName("10")] Cid10 = 10,
        [EnumDisplayName("11")] Cid11 = 11,
        [EnumDisplayName("12")] Cid12 = 12,
        [EnumDisplayName("13")] Cid13 = 13,
        [EnumDisplayName("14")] Cid14 = 14
    }
}
