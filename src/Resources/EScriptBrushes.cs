/*
 * Script brush choices, each carrying a display-name string through its attribute.
 */
using MPModel.Tools.Enums;

namespace LanraRa.Resources
{
    public enum EScriptBrushes
    {
        [EnumDisplayName("ScriptForegroundBrush")] GenericBrush,
        [EnumDisplayName("ScriptErrorBrush")] ErrorBrush,
        [EnumDisplayName("ScriptSuccessBrush")] SuccessBrush,
        [EnumDisplayName("ScriptLoopBrush")] IterationBrush,
        [EnumDisplayName("MPViewerBackgroundBrush")] IterationBackgroundBrush,
        /// <summary>
        /// Shares its display name with SuccessBrush, so both resolve to the same name.
        /// </summary>
        [EnumDisplayName("ScriptSuccessBrush")] LinkBrush
    }
}
