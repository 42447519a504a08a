/*
 * Turns any bound value into "Enabled" or "Disabled" for one-way bindings, and works as a XAML
 * markup extension that hands out one shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanraRa.Views.Converters
{
    [ValueConversion(typeof(object), typeof(string)), MarkupExtensionReturnType(typeof(IValueConverter))]
    public class BoolToStringConverter : MarkupExtension, IValueConverter
    {
        private static BoolToStringConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result;
            // Null or text other than true/false leaves result false, so 1 or "yes" show
            // "Disabled".
            bool.TryParse(value != null ? value.ToString() : null, out result);
            return result ? "Enabled" : "Disabled";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Created on first use and reused by every XAML reference.
            return _converter ?? (_converter = new BoolToStringConverter());
        }
    }
}
