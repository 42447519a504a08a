using LanraRa.Resources;

namespace LanraRa.ScriptCommand.RQiMobileDevice
{
    /// <summary>
    /// Names of the power receiver emulation commands and fields.
    /// </summary>
    public static class Const
    {
        public const string Open = ScriptStringResources.NodeOpen;

        /// <summary>
        /// Dynamic parameters.
        /// </summary>
        public static class Dynamic
        {
            public const string CurrentGenerator = ScriptStringResources.NodeQiCurrentGen;
            public const string Enabled = "Enabled";
            public const string Load = ScriptStringResources.NodeQiLoad;
        }

        /// <summary>
        /// Initial parameters.
        /// </summary>
        public static class Parameters
        {
            public const string VrTarget = "Vr Target";
        }
    }
}
