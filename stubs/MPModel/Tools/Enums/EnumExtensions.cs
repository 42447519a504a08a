// Stand-in for the host's enum helpers (MPModel.Tools.Enums): the display name of an enum value
// written as an extension call.
using System;

namespace MPModel.Tools.Enums
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum value)
        {
            return EnumTypeConverter.GetDisplayName(value);
        }
    }
}
