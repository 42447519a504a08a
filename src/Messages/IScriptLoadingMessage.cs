/*
 * A message exposing one settable text content property.
 */
namespace LanraRa.Messages
{
    public interface IScriptLoadingMessage
    {
        string Content { get; set; }
    }
}
