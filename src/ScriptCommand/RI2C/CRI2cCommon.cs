using LanraRa.Resources;

namespace LanraRa.ScriptCommand.RI2C
{
    /// <summary>
    /// What the I²C commands share.
    /// </summary>
    public static class CRI2cCommon
    {
        /// <summary>
        /// The interface name that starts the default name of each I²C command.
        /// </summary>
        public static readonly string InterfaceName = ScriptStringResources.NodeI2c;
    }
}
