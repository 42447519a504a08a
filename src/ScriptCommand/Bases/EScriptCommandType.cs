/*
 * Kinds of script command, with None as the zero default, followed by contact and contactless
 * variants.
 */
namespace LanraRa.ScriptCommand.Bases
{
    public enum EScriptCommandType
    {
        None,
        ScriptContactCommand,
        ScriptContactLessCommand,
        ScriptContactLessTypeACommand,
        ScriptContactLessTypeBCommand,
        ScriptContactLessTypeMifareCommand,
        ScriptContactLessTypeVicinityCommand,
        ScriptContactLessTypeFelicaCommand,
        ScriptContactLessTypeNfcTag1Command
    }
}
