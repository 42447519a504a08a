// Part of the instrument stand-in: one call the instrument received, as written in its journal.
using System.Linq;
using MPModel.Conversions;
using MPSDK.SmartCard.P7816_4;

namespace MPSDK.Coupler
{
    public class CCouplerCall
    {
        public CCouplerCall(string member, object[] arguments)
        {
            Member = member;
            Arguments = arguments;
        }

        /// <summary>
        /// The method called or the property set.
        /// </summary>
        public string Member { get; private set; }

        public object[] Arguments { get; private set; }

        /// <summary>
        /// "Member(argument, ...)", with bytes and APDUs as hex.
        /// </summary>
        public override string ToString()
        {
            return Member + "(" + string.Join(", ", Arguments.Select(Format)) + ")";
        }

        private static string Format(object argument)
        {
            var bytes = argument as byte[];
            if (bytes != null)
                return CHexTools.ConvertBytesToHexString(bytes);
            var apdu = argument as CCApdu;
            return apdu != null ? CHexTools.ConvertBytesToHexString(apdu.Frame) : argument + "";
        }
    }
}
