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
    }
}
