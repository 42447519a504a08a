// Stand-in for the SDK's receiver modulation switches (MPSDK.Protocol.RQiMobileDevice.EQiModulationCircuits).
using System;
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    [Flags]
    public enum EQiModulationCircuits
    {
        [EnumDisplayName("Switch 1")] QiMod_Sw1 = 0x001,
        [EnumDisplayName("Switch 2")] QiMod_Sw2 = 0x002,
        [EnumDisplayName("Switch 3")] QiMod_Sw3 = 0x004,
        [EnumDisplayName("Switch 4")] QiMod_Sw4 = 0x008,
        [EnumDisplayName("Switch 5")] QiMod_Sw5 = 0x010,
        [EnumDisplayName("Switch 6")] QiMod_Sw6 = 0x020,
        [EnumDisplayName("Switch 7")] QiMod_Sw7 = 0x040,
        [EnumDisplayName("Switch 8")] QiMod_Sw8 = 0x080,
        [EnumDisplayName("Switch 17")] QiMod_Sw17 = 0x100,
        [EnumDisplayName("Rcm")] QiMod_Rcm = 0x200
    }
}
