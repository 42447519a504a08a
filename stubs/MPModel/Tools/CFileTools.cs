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
    }
}
