// Stand-in for the host's settings (MPModel.Resources.CPersistentContext). The host loads and
// saves them; here they are plain values for the session, with the host's defaults. No device is
// connected or authenticated until a caller says so.
using System.Collections.Specialized;

namespace MPModel.Resources
{
    public static class CPersistentContext
    {
        static CPersistentContext()
        {
            ScriptCommandTimeout = 1000;
        }

        /// <summary>
        /// Timeout in ms given to every new script command.
        /// </summary>
        public static int ScriptCommandTimeout { get; set; }

        public static string ScriptDirectory { get; set; }

        /// <summary>
        /// The version written into the script files the plug-in saves.
        /// </summary>
        public static string ScriptVersion { get; set; }

        public static StringCollection ScriptRecentFiles { get; set; }

        public static bool PromptForUnsaved { get; set; }

        public static string LibraryDirectory { get; set; }

        public static string LastAPDULibrary { get; set; }

        public static string LastHcpLibrary { get; set; }

        public static string SetupSAPDirectory { get; set; }

        public static string SetupSapLastFilename { get; set; }

        public static string SpyTraceDirectory { get; set; }

        /// <summary>
        /// The folder where the host keeps the layout files of its docking panels.
        /// </summary>
        public static string DocPanelsDirectory { get; set; }

        /// <summary>
        /// The file the script log is written to, which a script run from a remote client sets
        /// for its result; the same setting as LogScriptFileNameSetting.
        /// </summary>
        public static string LogScriptFilename { get; set; }

        /// <summary>
        /// Whether the script log is written to its file; the same setting as
        /// LogScriptEnabledSetting.
        /// </summary>
        public static bool EnabledLogScript { get; set; }

        public static bool LogScriptEnabledSetting
        {
            get { return EnabledLogScript; }
            set { EnabledLogScript = value; }
        }

        public static string LogScriptFileNameSetting
        {
            get { return LogScriptFilename; }
            set { LogScriptFilename = value; }
        }

        public static bool MaxLogSizeEnabledSetting { get; set; }

        /// <summary>
        /// Largest size of the log file, in MB.
        /// </summary>
        public static long MaxLogSizeSetting { get; set; }

        /// <summary>
        /// True when the host is driven by a remote client.
        /// </summary>
        public static bool IsServerMode { get; set; }

        public static bool IsConnectServerMode { get; set; }

        /// <summary>
        /// The device connected to the host, null when there is none.
        /// </summary>
        public static CConnectedDeviceInfo MpConnectedDeviceInfo { get; set; }
    }

    public class CConnectedDeviceInfo
    {
        /// <summary>
        /// Whether the device passed the host's authentication.
        /// </summary>
        public bool IsAuthenticate { get; set; }
    }
}
