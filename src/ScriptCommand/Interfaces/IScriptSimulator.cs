namespace LanraRa.ScriptCommand.Interfaces
{
    /// <summary>
    /// Marks the commands that drive the instrument's contactless card simulator.
    /// </summary>
    public interface IScriptSimulator
    {
    }
}
