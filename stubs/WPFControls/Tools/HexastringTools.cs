// Stand-in for the control library's hex text helpers (WPFControls.Tools.HexastringTools).
using System;
using System.Linq;

namespace WPFControls.Tools
{
    public static class HexastringTools
    {
        /// <summary>
        /// The typed hex text without its spaces and dashes, in upper case; null when it holds
        /// anything but hex digits. The current value is kept by the caller on null.
        /// </summary>
        public static string FormatHexaString(string typed, string current)
        {
            var text = (typed ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
            return text.All(Uri.IsHexDigit) ? text.ToUpperInvariant() : null;
        }

        /// <summary>
        /// Length of a hex string of the given number of digits once its bytes are separated by
        /// spaces, e.g. 8 digits give "AA BB CC DD", 11 characters.
        /// </summary>
        public static int CalculateLengthWithWhiteSpaces(object digits)
        {
            var n = Convert.ToInt32(digits);
            return n > 0 ? n + (n - 1) / 2 : 0;
        }

        /// <summary>
        /// Number of hex digits in a byte-spaced hex string of the given length, e.g. 11 characters
        /// ("AA BB CC DD") hold 8 digits.
        /// </summary>
        public static int CalculateLengthWithoutWhiteSpaces(object length)
        {
            var n = Convert.ToInt32(length);
            return n - n / 3;
        }
    }
}
