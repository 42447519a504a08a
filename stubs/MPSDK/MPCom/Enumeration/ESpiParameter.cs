// Stand-in for the SDK's SPI link parameters (MPSDK.MPCom.Enumeration.ESpiParameter).
namespace MPSDK.MPCom.Enumeration
{
    public enum ESpiParameter
    {
        ParameterLSBFIRST = 1,
        ParameterCLOCKPOLARITY = 2,
        ParameterCLOCKPHASE = 3,
        ParameterRECEPTIONTIMEOUT = 4,
        ParameterTRANSMISSIONTIMEOUT = 5,
        ParameterCLOCKFREQUENCY = 6
    }
}
