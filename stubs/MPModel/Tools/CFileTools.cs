// Stand-in for the host's file helpers (MPModel.Tools.CFileTools).
using System;
using System.Diagnostics;
using System.IO;

namespace MPModel.Tools
{
    public static class CFileTools
    {
        public static string GetFileNameWithExtension(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// Writes the error to the trace listeners.
        /// </summary>
        public static void TraceError(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }

        public static void TraceError(string message, Exception exception)
        {
            Trace.TraceError(message + ": " + exception);
        }

        /// <summary>
        /// The path of a file relative to the folder of another one ("Script/a.lanrara" for
        /// "/p/Script/a.lanrara" from "/p/project.xml"); false when there is none (another drive).
        /// </summary>
        public static bool TryGetRelativePath(string fromFile, string toFile, ref string relativePath)
        {
            var from = new Uri(Path.GetFullPath(fromFile));
            var to = new Uri(Path.GetFullPath(toFile));
            if (from.Scheme != to.Scheme || !string.Equals(Path.GetPathRoot(fromFile), Path.GetPathRoot(toFile), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            relativePath = Uri.UnescapeDataString(from.MakeRelativeUri(to).ToString()).Replace('/', Path.DirectorySeparatorChar);
            return true;
        }
    }
}
