// Stand-in for the host's display-name attribute of enum values
// (MPModel.Tools.Enums.EnumDisplayNameAttribute).
using System;

namespace MPModel.Tools.Enums
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDisplayNameAttribute : Attribute
    {
        public EnumDisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }
    }
}
