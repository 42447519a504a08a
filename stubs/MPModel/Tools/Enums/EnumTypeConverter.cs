// Stand-in for the host's enum display names (MPModel.Tools.Enums.EnumTypeConverter).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace MPModel.Tools.Enums
{
    /// <summary>
    /// Converts the values of an enum to their display names.
    /// </summary>
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type enumType)
            : base(enumType)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var enumValue = value as Enum;
            if (enumValue != null && destinationType == typeof(string))
                return GetDisplayName(enumValue);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The name given by an EnumDisplayName or Description attribute on the value, else the
        /// value's own name.
        /// </summary>
        public static string GetDisplayName(Enum value)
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
