/*
 * Turns a bound hex string into a length through HexastringTools. Convert gives the length counted
 * with whitespace, ConvertBack gives it without, and null gives 0 both ways. It also works as a
 * XAML markup extension that returns one shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using WPFControls.Tools;

namespace LanraRa.Views.Converters
{
    [ValueConversion(typeof(object), typeof(string)), MarkupExtensionReturnType(typeof(IValueConverter))]
    public class HexaStringMaxLengthConverter : MarkupExtension, IValueConverter
    {
        private static HexaStringMaxLengthConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? HexastringTools.CalculateLengthWithWhiteSpaces(value) : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? HexastringTools.CalculateLengthWithoutWhiteSpaces(value) : 0;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Created on first use, then reused.
            return _converter ?? (_converter = new HexaStringMaxLengthConverter());
        }
    }
}
