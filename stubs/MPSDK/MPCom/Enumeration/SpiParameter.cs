// Stand-in for the SDK's display names of the SPI link parameters (MPSDK.MPCom.Enumeration.SpiParameter).
using System;
using System.Collections.Generic;
using System.Linq;

namespace MPSDK.MPCom.Enumeration
{
    public static class SpiParameter
    {
        public static string Name(ESpiParameter parameter)
        {
            switch (parameter)
            {
                case ESpiParameter.ParameterLSBFIRST: return "Bit order";
                case ESpiParameter.ParameterCLOCKPOLARITY: return "Clock polarity";
                case ESpiParameter.ParameterCLOCKPHASE: return "Clock phase";
                case ESpiParameter.ParameterRECEPTIONTIMEOUT: return "Reception timeout";
                case ESpiParameter.ParameterTRANSMISSIONTIMEOUT: return "Transmission timeout";
                case ESpiParameter.ParameterCLOCKFREQUENCY: return "Clock frequency";
                default: return parameter.ToString();
            }
        }

        public static IEnumerable<ESpiParameter> GetAllESpiParameter()
        {
            return Enum.GetValues(typeof(ESpiParameter)).Cast<ESpiParameter>();
        }
    }
}
