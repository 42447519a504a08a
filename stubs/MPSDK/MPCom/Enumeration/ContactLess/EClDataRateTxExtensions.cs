// Stand-in for the SDK's names of the contactless data rates from reader to card
// (MPSDK.MPCom.Enumeration.ContactLess.EClDataRateTxExtensions): one a rate.
namespace MPSDK.MPCom.Enumeration.ContactLess
{
    public static class EClDataRateTxExtensions
    {
        private static readonly string[] Rates = { "106", "212", "424", "848", "1695", "3390", "6780" };

        /// <summary>
        /// The rate as shown to the user: "212 kbit/s".
        /// </summary>
        public static string Name(this EClDataRateTx dataRate)
        {
            return Rates[(int)dataRate] + " kbit/s";
        }
    }
}
