// Stand-in for the SDK's ISO/IEC 7816-3 baud rate adjustment factors (MPSDK.SmartCard.P7816_3.CDi
// and CDiList): Di by its 4-bit code, RFU where the standard reserves the code.
using System.Globalization;
using System.Linq;

namespace MPSDK.SmartCard.P7816_3
{
    public class CDi
    {
        public CDi()
        {
        }

        public CDi(EDiValue code, string baudRate)
        {
            Code = code;
            BaudRate = baudRate;
            StringValue = ((int)code).ToString(CultureInfo.InvariantCulture) + " - " + baudRate;
        }

        /// <summary>
        /// The 4-bit code.
        /// </summary>
        public EDiValue Code { get; set; }

        /// <summary>
        /// Di as a decimal number, or "RFU".
        /// </summary>
        public string BaudRate { get; set; }

        /// <summary>
        /// The label shown in a list: "1 - 1".
        /// </summary>
        public string StringValue { get; set; }
    }

    public static class CDiList
    {
        private static readonly string[] Factors =
            { "RFU", "1", "2", "4", "8", "16", "32", "64", "12", "20", "RFU", "RFU", "RFU", "RFU", "RFU", "RFU" };

        /// <summary>
        /// The sixteen codes in order.
        /// </summary>
        public static readonly CDi[] ListeDi = Factors.Select((factor, code) => new CDi((EDiValue)code, factor)).ToArray();

        /// <summary>
        /// The code of that factor, or null.
        /// </summary>
        public static CDi GetDi(int factor)
        {
            return ListeDi.FirstOrDefault(t => t.BaudRate == factor.ToString(CultureInfo.InvariantCulture));
        }
    }
}
