// Stand-in for the host's temporary files (MPModel.Tools.TempFileTools).
using System.IO;

namespace MPModel.Tools
{
    public static class TempFileTools
    {
        /// <summary>
        /// A new empty file in the user's temporary folder.
        /// </summary>
        public static string GetTempFileName()
        {
            return Path.GetTempFileName();
        }
    }
}
