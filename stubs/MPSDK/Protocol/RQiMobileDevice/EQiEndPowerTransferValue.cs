// Stand-in for the SDK's End Power Transfer codes (MPSDK.Protocol.RQiMobileDevice.EQiEndPowerTransferValue):
// the values are the codes of the Qi End Power Transfer packet. Other and VendorSpecific name the
// one choice of a code given by hand.
using MPModel.Tools.Enums;

namespace MPSDK.Protocol.RQiMobileDevice
{
    public enum EQiEndPowerTransferValue : byte
    {
        [EnumDisplayName("Unknown")] Unknown = 0x00,
        [EnumDisplayName("Charge Complete")] ChargeComplete = 0x01,
        [EnumDisplayName("Internal Fault")] InternalFault = 0x02,
        [EnumDisplayName("Over Temperature")] OverTemperature = 0x03,
        [EnumDisplayName("Over Voltage")] OverVoltage = 0x04,
        [EnumDisplayName("Over Current")] OverCurrent = 0x05,
        [EnumDisplayName("Battery Failure")] BatteryFailure = 0x06,
        [EnumDisplayName("Reconfigure")] Reconfigure = 0x07,
        [EnumDisplayName("No Response")] NoResponse = 0x08,
        [EnumDisplayName("Negotiation Failure")] NegotiationFailure = 0x0A,
        [EnumDisplayName("Restart Power Transfer")] RestartPowerTransfer = 0x0B,
        [EnumDisplayName("Other")] Other = 0xFF,
        [EnumDisplayName("Other")] VendorSpecific = Other
    }
}
