// Stand-in for the SDK's configuration groups and parameters (MPSDK.Config.EConfigInterface and
// EPhysicalParameter). The spellings of one group or parameter share its value.
namespace MPSDK.Config
{
    public enum EConfigInterface
    {
        TYPE_A_CONFIG_FWT = 1,
        EnumConfigInterfaceR14443A = TYPE_A_CONFIG_FWT,
        TYPE_B_CONFIG_FWT = 2,
        EnumConfigInterfaceR14443B = TYPE_B_CONFIG_FWT,
        EnumConfigInterfaceUltraLight_Mifare_Type2 = 3,
        EContactless = 4,
        /// <summary>The NFC settings.</summary>
        CONFIG_ID_FU = 5
    }

    public enum EPhysicalParameter
    {
        /// <summary>1 when the Type A frame waiting time is to be applied.</summary>
        TYPE_A_USE_FWT = 1,
        EnumR14443A_SpecificTimingInfoOn = TYPE_A_USE_FWT,
        /// <summary>The Type A frame waiting time.</summary>
        TYPE_A = 2,
        EnumR14443A_SpecificTimingInfo = TYPE_A,
        TYPE_B_USE_FWT = 3,
        EnumR14443B_SpecificTimingInfoOn = TYPE_B_USE_FWT,
        TYPE_B = 4,
        EnumR14443B_SpecificTimingInfo = TYPE_B,
        EnumUltraLight_Mifare_Type2_SpecificTimingInfo = 5,
        /// <summary>2 when the signal is received on the separate Rx input.</summary>
        RxChannelState = 6,
        /// <summary>The RF field strength applied.</summary>
        RfFieldValue = 7,
        /// <summary>The NFC mode (see MPSDK.Protocol.NfcMode).</summary>
        PHYSICAL_PARAM_NFC_MODE = 8,
        /// <summary>The RF field strength of the NFC settings.</summary>
        PHYSICAL_PARAM_RF_POWER = 9
    }
}
