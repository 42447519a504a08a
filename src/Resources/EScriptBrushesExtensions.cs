/*
 * Maps each EScriptBrushes value to a brush by looking up a resource named after its display name.
 */
using MPModel.Tools.Enums;
using MPModel.Tools.Wpf;
using System.Windows.Media;

namespace LanraRa.Resources
{
    static public class EScriptBrushesExtensions
    {
        public static Brush GetBrush(this EScriptBrushes scriptbrush)
        {
            return ResourcesHelper.FindBrushByName(EnumTypeConverter.GetDisplayName(scriptbrush));
        }
    }
}
