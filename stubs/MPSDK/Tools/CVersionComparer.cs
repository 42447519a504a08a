// Stand-in for the SDK's version comparison (MPSDK.Tools.CVersionComparer): dotted versions are
// compared number by number, a missing or unreadable number counting as 0.
namespace MPSDK.Tools
{
    public static class CVersionComparer
    {
        /// <summary>
        /// Below 0 when the first version is older, 0 when equal, above 0 when newer.
        /// </summary>
        public static int CompareCouplerDriverVersion(string version1, string version2)
        {
            string[] parts1 = (version1 ?? string.Empty).Trim().Split('.');
            string[] parts2 = (version2 ?? string.Empty).Trim().Split('.');
            int count = System.Math.Max(parts1.Length, parts2.Length);
            for (int i = 0; i < count; i++)
            {
                int number1 = Number(parts1, i);
                int number2 = Number(parts2, i);
                if (number1 != number2)
                {
                    return number1.CompareTo(number2);
                }
            }

            return 0;
        }

        private static int Number(string[] parts, int index)
        {
            int number;
            return index < parts.Length && int.TryParse(parts[index], out number) ? number : 0;
        }
    }
}
