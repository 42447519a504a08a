// Stand-in for the SDK's identifiers of the ISO/IEC 7816 protocol parameters that a standard
// does not fix (MPSDK.Protocol.R7816.R7816ParameterName, ERET_Parameters and EStandard).
namespace MPSDK.Protocol.R7816
{
    public enum R7816ParameterName
    {
        R7816_ATI_POW_OFF_FOR_ALL = 1,
        R7816_ATR_FIRST_ETU_TIMEOUT,
        R7816_PROTOCOL_TIMEOUT,
        R7816_RGT,
        R7816_RGT1,
        R7816_RGT2,
        R7816_SIM_ATR,
        R7816_STANDARD,
        R7816_TIMEOUT_NULL_BYTE
    }

    public enum ERET_Parameters
    {
        ERET_PROTOCOL_T1_CHK_ATR = 101,
        ERET_PROTOCOL_T1_SET_FD,
        ERET_PROTOCOL_T1_ERROR_SIGNAL,
        ERET_PROTOCOL_T1_INITIAL_ETU
    }

    /// <summary>
    /// The standard whose rules the instrument applies.
    /// </summary>
    public enum EStandard
    {
        STD_ISO_7816 = 0,
        STD_EMV_2000 = 1,
        STD_3GPP = 2
    }
}
