/*
 * XAML markup-extension converter that shows a positive integer in semi-bold and zero or a
 * negative value in normal weight. It parses value.ToString() as an int, and the markup extension
 * always hands out one shared lazily created instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanraRa.Views.Converters
{
    [ValueConversion(typeof(int), typeof(FontWeight))]
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    public class IntToFontWeightConverter : MarkupExtension, IValueConverter
    {
        private static IntToFontWeightConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing through ToString accepts boxed ints and numeric strings alike.
            int valeur = int.Parse(value.ToString());
            return valeur > 0 ? FontWeights.SemiBold : FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            // One-way only; a two-way binding that writes back throws here.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Reuses one static converter across every XAML use instead of creating one per
            // binding.
            return _converter ?? (_converter = new IntToFontWeightConverter());
        }
    }
}
