// Stand-in for the SDK's texts of the ISO 15693 error codes
// (MPSDK.SmartCard.P14443_3.TypeVicinity.VicinityErrorParser), as ISO/IEC 15693-3 gives them.
namespace MPSDK.SmartCard.P14443_3.TypeVicinity
{
    public static class VicinityErrorParser
    {
        public static string GetErrorDescription(byte errorCode)
        {
            switch (errorCode)
            {
                case 0x01: return "The command is not supported";
                case 0x02: return "The command is not recognised";
                case 0x03: return "The option is not supported";
                case 0x0F: return "Unknown error";
                case 0x10: return "The specified block is not available";
                case 0x11: return "The specified block is already locked and thus cannot be locked again";
                case 0x12: return "The specified block is locked and its content cannot be changed";
                case 0x13: return "The specified block was not successfully programmed";
                case 0x14: return "The specified block was not successfully locked";
                default: return errorCode >= 0xA0 && errorCode <= 0xDF ? "Custom command error code" : "Reserved for future use";
            }
        }
    }
}
