// Stand-in for the SDK's receiver modulator types (MPSDK.Protocol.RQiMobileDevice.EModulatorType).
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EModulatorType
    {
        [EnumDisplayName("Switchable resistance")] ModulatorType_SwitchableResistance,
        [EnumDisplayName("FOD extension")] ModulatorType_FODExtension
    }
}
