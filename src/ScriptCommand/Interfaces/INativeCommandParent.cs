namespace LanraRa.ScriptCommand.Interfaces
{
    /// <summary>
    /// Receives messages from native commands.
    /// </summary>
    public interface INativeCommandParent
    {
        void RegisterMessage(string msg);
    }
}
