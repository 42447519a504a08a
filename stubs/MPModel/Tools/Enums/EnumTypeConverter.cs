// Stand-in for the host's enum display names (MPModel.Tools.Enums.EnumTypeConverter).
using System;
using System.ComponentModel;
using System.Reflection;

namespace MPModel.Tools.Enums
{
    public static class EnumTypeConverter
    {
        /// <summary>
        /// The name given by an EnumDisplayName or Description attribute on the value, else the
        /// value's own name.
        /// </summary>
        public static string GetDisplayName(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();
            var displayName = (EnumDisplayNameAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDisplayNameAttribute));
            if (displayName != null)
                return displayName.DisplayName;
            var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }
    }
}
