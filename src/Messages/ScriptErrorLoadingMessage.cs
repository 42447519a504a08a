namespace LanraRa.Messages
{
    /// <summary>
    /// Tells the log panel why a script, or one of its commands, could not be loaded.
    /// </summary>
    public class ScriptErrorLoadingMessage : IScriptLoadingMessage
    {
        public string Content { get; set; }
    }
}
