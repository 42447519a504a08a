// Stand-in for the SDK's ISO/IEC 7816-3 clock rate conversion factors (MPSDK.SmartCard.P7816_3.CFi
// and CFiList): Fi by its 4-bit code, RFU where the standard reserves the code.
using System.Globalization;
using System.Linq;

namespace MPSDK.SmartCard.P7816_3
{
    public class CFi
    {
        public CFi()
        {
        }

        public CFi(EFiValue code, string clockRate)
        {
            Code = code;
            ClockRate = clockRate;
            StringValue = ((int)code).ToString(CultureInfo.InvariantCulture) + " - " + clockRate;
        }

        /// <summary>
        /// The 4-bit code.
        /// </summary>
        public EFiValue Code { get; set; }

        /// <summary>
        /// Fi as a decimal number, or "RFU".
        /// </summary>
        public string ClockRate { get; set; }

        /// <summary>
        /// The label shown in a list: "1 - 372".
        /// </summary>
        public string StringValue { get; set; }
    }

    public static class CFiList
    {
        private static readonly string[] Factors =
            { "372", "372", "558", "744", "1116", "1488", "1860", "RFU", "RFU", "512", "768", "1024", "1536", "2048", "RFU", "RFU" };

        /// <summary>
        /// The sixteen codes in order.
        /// </summary>
        public static readonly CFi[] ListeFi = Factors.Select((factor, code) => new CFi((EFiValue)code, factor)).ToArray();

        /// <summary>
        /// The code of that factor (372 gives code 1, the 5 MHz one), or null.
        /// </summary>
        public static CFi GetFi(int factor)
        {
            return ListeFi.LastOrDefault(t => t.ClockRate == factor.ToString(CultureInfo.InvariantCulture));
        }
    }
}
