/*
 * Holds process-wide static state that persists across script engine calls: the names under which
 * script variables are stored, the prefixes used to tag log lines, and a set of native-mode
 * properties that ResetNativePropertiesValues restores to defaults. The APDU library path is built
 * on demand from host settings, with fallbacks, until a name is assigned; assigning one also
 * writes its file name back to the host. The properties in the Host settings region forward
 * directly to MPModel.Resources.CPersistentContext, so reading or writing them acts on the host's
 * state. Because everything is static, every caller in the process shares the same values.
 */
using System;
using MPModel.Exceptions;
using MPModel.Resources;
using MPModel.Tools;
using MPSDK.MPCom.Enumeration.ContactLess;
using MPSDK.MPCom.Enumeration.ContactLess.NFC;
using LanraRa.Enums;

namespace LanraRa
{
    /// <summary>
    /// Holding usefull informations across scripts engine calls for same instance of MPManager (See SmartMp Project).
    /// </summary>
    public static class CPersistentContext
    {
        public const string SEQUENCE_ID_VAR = "l_sequenceID";
        public const string SIMULATOR_ID_VAR = "l_simulatorID";
        public const string PUPI_VAR = "l_PUPI";
        /// <summary>
        /// Unlike the neighbouring variable names, this one is a mutable static field, so any code
        /// can reassign it at runtime.
        /// </summary>
        public static string LAST_CL_TYPE_VAR = "l_LASTCLTYPE";
        public const string PROTOCOL_TYPE = "l_PROTOCOL_TYPE";
        public const string NFCID2_VAR = "l_NFCID2";
        public const string NfcConfigureMode = "nfc_configure_mode";
        public const string NfcConfigureType = "nfc_configure_type";
        public const string NfcConfigureDataRate = "nfc_configure_data_rate";
        public const string NFCID3_VAR = "l_NFCID3";
        public const string USB_INDEX_VAR = "l_USB_INDEX";

        // MPLiteUi native
        public static int USB_INDEX_VAR_NATIVE = 0;

        // MPBench variable
        public const string OPTIONAL = "Optional";
        public const int DEFAULT_EXPECTED_RET_CODE = 0x00;
        public const string SHMOO_X_TAG = "#SHMOO_X\r";
        public const string SHMOO_Y_TAG = "#SHMOO_Y\r";
        public const string COMMAND = "--->";
        public const string RESPONSE = "<---";
        public const string RESPONSE_DECOD = "   |->";
        public const string ATR = "ATR: ";
        public const string ERROR = "ERR: ";
        public const string LOOP = "LOOP: ";
        public const string COMMENT = "# ";
        public const string SW = "SW: ";
        public const string EXPECTED = "EXPECTED: ";
        public const string ERROR_CODE = "(error ";

        // Property for C# Native mode
        public static ELanguage Language { get { return ELanguage.Native; } }

        /// <summary>
        /// Null means not set; ResetNativePropertiesValues puts both ids back to null.
        /// </summary>
        public static int? NativeSequenceId { get; set; }
        public static int? NativeSimulatorId { get; set; }
        public static string NativePupiVar { get; set; }
        public static string NativeUIDMiFare { get; set; }
        public static string NativeUIDMiFareCl2 { get; set; }
        public static string NativeUIDMiFareCl3 { get; set; }
        /// <summary>
        /// A byte cannot be null, so 0x00 serves as the cleared value after a reset.
        /// </summary>
        public static byte NativeProtocolType { get; set; }
        public static string NativeNfcId2 { get; set; }
        public static string NativeNfcId3 { get; set; }
        /// <summary>
        /// Until ResetNativePropertiesValues first runs, these three hold their enum's zero value
        /// rather than the Target, Nfcip1Passive and kbps106 defaults that the reset assigns.
        /// </summary>
        public static EClNfcComMode NativeNfcConfigureMode { get; set; }
        public static EClNfcComType NativeNfcConfigureType { get; set; }
        public static EClDataRateTx NativeNfcConfigureDataRate { get; set; }
        public static string NativeLastClTypeVar { get; set; }
        public static string NativeEmvAid { get; set; }

        /// <summary>
        /// Clears every Native* property: reference and nullable values go to null, the protocol
        /// byte goes to 0x00, and the NFC configuration goes to target mode, passive NFCIP-1 and
        /// 106 kbps. USB_INDEX_VAR_NATIVE, ForceClType, FirstCommandInShmoo and both library names
        /// are left unchanged.
        /// </summary>
        public static void ResetNativePropertiesValues()
        {
            NativeSequenceId = null;
            NativeSimulatorId = null;
            NativePupiVar = null;
            NativeUIDMiFare = null;
            NativeUIDMiFareCl2 = null;
            NativeUIDMiFareCl3 = null;
            NativeProtocolType = 0x00;
            NativeNfcId2 = null;
            NativeNfcId3 = null;
            NativeNfcConfigureMode = EClNfcComMode.Target;
            NativeNfcConfigureType = EClNfcComType.Nfcip1Passive;
            NativeNfcConfigureDataRate = EClDataRateTx.kbps106;
            NativeLastClTypeVar = null;
            NativeEmvAid = null;
        }

        // APDU library used
        private static string m_apduLibraryName;
        public static string ApduLibraryName
        {
            get
            {
                // While no name has been assigned, the path is rebuilt from host settings on every
                // read and is not cached, so later changes to the host settings show up at once.
                if (m_apduLibraryName == null)
                {
                    try
                    {
                        string libDir = MPModel.Resources.CPersistentContext.LibraryDirectory;
                        string name = MPModel.Resources.CPersistentContext.LastAPDULibrary;

                        // With neither host value set, the result is the user's Personal folder
                        // combined with MPManager, Library and Default.apdu.
                        if (libDir == null)
                            libDir = Alphaleonis.Win32.Filesystem.Path.Combine(Alphaleonis.Win32.Filesystem.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MPManager"), "Library");

                        if (name == null)
                            name = "Default.apdu";

                        return Alphaleonis.Win32.Filesystem.Path.Combine(libDir, name);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building the path surfaces as a CMPException with the
                        // SystemError code, tagged with this property's location string.
                        throw new CMPException(MPModel.Enums.EErrorCode.SystemError, ex.Source, "CPersistentContext:ApduLibraryName", ex.InnerException);
                    }
                }
                else
                    return m_apduLibraryName;
            }

            // The full value is kept for the getter, but only its file name with extension is
            // written to the host's LastAPDULibrary; assigning null makes the getter rebuild the
            // path from host settings again.
            set
            {
                // Only if library name is different from the actual library used
                if (m_apduLibraryName != value)
                {
                    // store name
                    m_apduLibraryName = value;
                    // update configuration file
                    MPModel.Resources.CPersistentContext.LastAPDULibrary = CFileTools.GetFileNameWithExtension(value);
                }
            }
        }

        private static string m_hcpLibraryName;
        /// <summary>
        /// Never returns null: an unset name reads as an empty string. Unlike ApduLibraryName, this
        /// property does not read or write any host setting, so LastHcpLibrary is not kept in step
        /// with it.
        /// </summary>
        public static string HcpLibraryName
        {
            get
            {
                if (m_hcpLibraryName == null)
                    return string.Empty;

                else
                    return m_hcpLibraryName;
            }

            set
            {
                m_hcpLibraryName = value;
            }
        }
        
        /// <summary>
        /// Starts as true, so contactless type forcing is on until something turns it off.
        /// </summary>
        private static bool m_forceClType = true;
        public static bool ForceClType
        {
            get
            {
                return m_forceClType;
            }
            set
            {
                m_forceClType = value;
            }
        }

        /// <summary>
        /// Boolean to indicate that we are entering the first 
        /// command while a shmoo command.
        /// Used to launch preopenResource and reset the counter
        /// </summary>
        public static bool FirstCommandInShmoo { get; set; }

        /// <summary>
        /// Boolean to indicate if the log streaming is local or remote
        /// </summary>
        public static bool IsLogStreamingRemote { get; set; }

        #region Host settings

        // The host keeps these settings; they are read and written here through its context.

        public static string ScriptDirectory
        {
            // Writing here changes the host's stored script directory directly; this class keeps
            // no copy of its own.
            get { return MPModel.Resources.CPersistentContext.ScriptDirectory; }
            set { MPModel.Resources.CPersistentContext.ScriptDirectory = value; }
        }

        public static string LibraryDirectory
        {
            // Read-only here; the library directory can only change on the host side.
            get { return MPModel.Resources.CPersistentContext.LibraryDirectory; }
        }

        public static System.Collections.Specialized.StringCollection ScriptRecentFiles
        {
            // Assigning replaces the host's whole collection rather than adding to it.
            get { return MPModel.Resources.CPersistentContext.ScriptRecentFiles; }
            set { MPModel.Resources.CPersistentContext.ScriptRecentFiles = value; }
        }

        public static bool PromptForUnsaved
        {
            get { return MPModel.Resources.CPersistentContext.PromptForUnsaved; }
        }

        public static string SetupSAPDirectory
        {
            get { return MPModel.Resources.CPersistentContext.SetupSAPDirectory; }
            set { MPModel.Resources.CPersistentContext.SetupSAPDirectory = value; }
        }

        public static string SetupSapLastFilename
        {
            get { return MPModel.Resources.CPersistentContext.SetupSapLastFilename; }
            set { MPModel.Resources.CPersistentContext.SetupSapLastFilename = value; }
        }

        public static string SpyTraceDirectory
        {
            get { return MPModel.Resources.CPersistentContext.SpyTraceDirectory; }
        }

        public static string LogScriptFilename
        {
            get { return MPModel.Resources.CPersistentContext.LogScriptFilename; }
            set { MPModel.Resources.CPersistentContext.LogScriptFilename = value; }
        }

        public static bool EnabledLogScript
        {
            get { return MPModel.Resources.CPersistentContext.EnabledLogScript; }
            set { MPModel.Resources.CPersistentContext.EnabledLogScript = value; }
        }

        public static bool LogScriptEnabledSetting
        {
            // These settings expose the host's stored log configuration and are read-only here,
            // while EnabledLogScript and LogScriptFilename above can be written.
            get { return MPModel.Resources.CPersistentContext.LogScriptEnabledSetting; }
        }

        public static string LogScriptFileNameSetting
        {
            get { return MPModel.Resources.CPersistentContext.LogScriptFileNameSetting; }
        }

        public static bool MaxLogSizeEnabledSetting
        {
            get { return MPModel.Resources.CPersistentContext.MaxLogSizeEnabledSetting; }
        }

        public static long MaxLogSizeSetting
        {
            get { return MPModel.Resources.CPersistentContext.MaxLogSizeSetting; }
        }

        public static bool IsServerMode
        {
            // Both server flags are read from the host on every access, so they can change between
            // reads without anything being written here.
            get { return MPModel.Resources.CPersistentContext.IsServerMode; }
        }

        public static bool IsConnectServerMode
        {
            get { return MPModel.Resources.CPersistentContext.IsConnectServerMode; }
        }

        public static MPModel.Resources.CConnectedDeviceInfo MpConnectedDeviceInfo
        {
            get { return MPModel.Resources.CPersistentContext.MpConnectedDeviceInfo; }
        }

        public static string LastAPDULibrary
        {
            // Writing this directly does not update m_apduLibraryName, so once ApduLibraryName has
            // been assigned it keeps returning its stored path whatever is written here.
            get { return MPModel.Resources.CPersistentContext.LastAPDULibrary; }
            set { MPModel.Resources.CPersistentContext.LastAPDULibrary = value; }
        }

        public static string LastHcpLibrary
        {
            // Not linked to HcpLibraryName; the two must be set separately.
            get { return MPModel.Resources.CPersistentContext.LastHcpLibrary; }
            set { MPModel.Resources.CPersistentContext.LastHcpLibrary = value; }
        }

        #endregion Host settings
    }
}
