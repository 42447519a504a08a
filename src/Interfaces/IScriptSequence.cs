namespace LanraRa.Interfaces
{
    /// <summary>
    /// Marks the commands that build a sequence of the instrument's sequencer.
    /// </summary>
    public interface IScriptSequence
    {
    }
}
