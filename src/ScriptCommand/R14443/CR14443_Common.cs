namespace LanraRa.ScriptCommand.R14443
{
    /// <summary>
    /// What the commands common to every ISO 14443 card type share.
    /// </summary>
    public static class CR14443_Common
    {
        /// <summary>
        /// The group the common contactless commands are shown in, and the prefix of their names.
        /// </summary>
        public const string InterfaceName = "Contactless Common";
    }
}
