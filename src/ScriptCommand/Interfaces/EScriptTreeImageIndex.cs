namespace LanraRa.ScriptCommand.Interfaces
{
    /// <summary>
    /// Index of the image of a command in the script tree (see CAbstractCommand's IMAGE_ constants).
    /// </summary>
    public enum EScriptTreeImageIndex
    {
        PowerOff = 2,
        Scenario = 3
    }
}
