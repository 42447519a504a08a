// Stand-in for the SDK's string helpers (MPSDK.Tools.CStringTools).
using System;
using System.Text;

namespace MPSDK.Tools
{
    public static class CStringTools
    {
        /// <summary>
        /// True when both strings have the same length and at each place the characters are the
        /// same or one of them is a joker (callers give the pattern first or second).
        /// </summary>
        public static bool EqualsWithChar(this string pattern, string value, string jokers, bool ignoreCase = false)
        {
            if (pattern == null || value == null || pattern.Length != value.Length)
                return false;
            for (int i = 0; i < pattern.Length; i++)
            {
                if (jokers != null && (jokers.IndexOf(pattern[i]) >= 0 || jokers.IndexOf(value[i]) >= 0))
                    continue;
                if (string.Compare(pattern, i, value, i, 1, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the hex digits of the text, upper case, and drops the separators: "3b 8f-01" gives
        /// "3B8F01".
        /// </summary>
        public static string ConvertToValidHexString(string text)
        {
            var hex = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (Uri.IsHexDigit(c))
                    hex.Append(char.ToUpperInvariant(c));
            }
            return hex.ToString();
        }
    }
}
