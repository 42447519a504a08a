/*
 * A plain data holder that pairs a log identifier with its message text, with public fields and no
 * behavior.
 */
namespace LanraRa.ScriptLogs {
  public class ScriptLog
  {
    #region Attributes

    public long Id;
    public string Message;
    #endregion //Attributes
  }
}
