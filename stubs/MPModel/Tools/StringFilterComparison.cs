// Stand-in for the host's text filter of lists (MPModel.Tools.StringFilterComparison).
using System;

namespace MPModel.Tools
{
    public static class StringFilterComparison
    {
        /// <summary>
        /// True when the text holds the filter, whatever the case.
        /// </summary>
        public static bool IsFilterCorresponded(string text, string filter)
        {
            return text != null && text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
