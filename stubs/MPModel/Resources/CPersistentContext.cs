// Stand-in for the host's settings (MPModel.Resources.CPersistentContext). The host loads and
// saves them; here they are plain values for the session, with the host's defaults.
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

        public static string LibraryDirectory { get; set; }

        public static string LastAPDULibrary { get; set; }

        public static string LastHcpLibrary { get; set; }
    }
}
