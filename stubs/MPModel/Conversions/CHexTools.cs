// Stand-in for the host's hexadecimal conversions (MPModel.Conversions.CHexTools). Hex text is
// written in upper case, two digits a byte.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using MPModel.Enums;
using MPModel.Exceptions;

namespace MPModel.Conversions
{
    public static class CHexTools
    {
        public static string ByteToHex(this byte value)
        {
            return value.ToString("X2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Four hex digits, the two bytes of the value.
        /// </summary>
        public static string ShortToHex(short value)
        {
            return value.ToString("X4", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// At least four hex digits: 10 gives "000A".
        /// </summary>
        public static string IntTo4Hex(this int value)
        {
            return value.ToString("X4", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads one or two hex digits, in either case: "A" and "0a" give 10.
        /// </summary>
        public static byte HexToByte(this string hex)
        {
            if (hex == null || hex.Length < 1 || hex.Length > 2)
                throw new CMPException(EErrorCode.WrongData, "CHexTools", "HexToByte");
            return ParseByte(hex.PadLeft(2, '0'), 0);
        }

        public static string ConvertBytesToHexString(this byte[] bytes)
        {
            return bytes == null ? string.Empty : ConvertBytesToHexString(bytes, 0, bytes.Length, string.Empty);
        }

        /// <summary>
        /// The bytes from offset to offset + length, joined by the separator: "90-00".
        /// </summary>
        public static string ConvertBytesToHexString(this byte[] bytes, int offset, int length, string separator)
        {
            var text = new StringBuilder();
            for (int i = offset; i < offset + length; i++)
            {
                if (i > offset)
                    text.Append(separator);
                text.Append(ByteToHex(bytes[i]));
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads an even number of hex digits, in either case.
        /// </summary>
        public static byte[] ConvertHexStringToBytes(this string hex)
        {
            if (hex == null || hex.Length % 2 != 0)
                throw new CMPException(EErrorCode.WrongData, "CHexTools", "ConvertHexStringToBytes");
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = ParseByte(hex, 2 * i);
            return bytes;
        }

        /// <summary>
        /// Reads hex digits, in either case, as a number: "0A" and "A" give 10.
        /// </summary>
        public static int HexToInt(string hex)
        {
            int value;
            if (hex == null || !int.TryParse(hex.Trim(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                throw new CMPException(EErrorCode.WrongData, "CHexTools", "HexToInt");
            return value;
        }

        /// <summary>
        /// True when the text is made of hex digits only, at least one.
        /// </summary>
        public static bool IsHexString(this string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(Uri.IsHexDigit);
        }

        private static byte ParseByte(string hex, int index)
        {
            byte value;
            if (hex == null || hex.Length < index + 2
                || !byte.TryParse(hex.Substring(index, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                throw new CMPException(EErrorCode.WrongData, "CHexTools", "HexToByte");
            return value;
        }
    }
}
