/*
 * WPF value converter that passes a bool through unchanged in both directions and turns null or
 * any non-bool input into false, so bindings always receive a bool.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace LanraRa.Converter
{
    public class RBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? resultValue = value as bool?;
            return (resultValue.HasValue ? resultValue.Value : false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? resultValue = value as bool?;
            return (resultValue.HasValue ? resultValue.Value : false);        }
    }
}
