// Stand-in for the SDK's reading of ISO/IEC 7816-4 status words (MPSDK.Tools.CStatusWordTools).
using System;

namespace MPSDK.Tools
{
    public static class CStatusWordTools
    {
        /// <summary>
        /// What the status word, as four hex digits, means.
        /// </summary>
        public static string GetDescription(string sw)
        {
            if (sw == null || sw.Length != 4)
                return "Unknown status word";
            string word = sw.ToUpperInvariant();
            switch (word)
            {
                case "9000": return "Normal processing";
                case "6700": return "Wrong length";
                case "6982": return "Security status not satisfied";
                case "6983": return "Authentication method blocked";
                case "6985": return "Conditions of use not satisfied";
                case "6986": return "Command not allowed (no current EF)";
                case "6A80": return "Incorrect parameters in the data field";
                case "6A81": return "Function not supported";
                case "6A82": return "File or application not found";
                case "6A83": return "Record not found";
                case "6A84": return "Not enough memory space in the file";
                case "6A86": return "Incorrect parameters P1-P2";
                case "6A88": return "Referenced data not found";
                case "6B00": return "Wrong parameters P1-P2";
                case "6D00": return "Instruction code not supported or invalid";
                case "6E00": return "Class not supported";
                case "6F00": return "No precise diagnosis";
            }
            string count = word.Substring(2);
            switch (word.Substring(0, 2))
            {
                case "61": return count + " response bytes still available";
                case "62": return "Warning: state of non-volatile memory unchanged";
                case "63": return word[2] == 'C' ? "Warning: counter " + word[3] : "Warning: state of non-volatile memory changed";
                case "64": return "Execution error: state of non-volatile memory unchanged";
                case "65": return "Execution error: state of non-volatile memory changed";
                case "66": return "Security-related issue";
                case "68": return "Function in CLA not supported";
                case "69": return "Command not allowed";
                case "6A": return "Wrong parameters P1-P2";
                case "6C": return "Wrong Le field: " + count + " bytes available";
            }
            return "Unknown status word";
        }
    }
}
