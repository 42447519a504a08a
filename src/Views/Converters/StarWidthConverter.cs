/*
 * XAML markup-extension converter that gives the width left for a ListView column sized to fill
 * the remaining space. It starts from the ListView's Width, subtracts every GridView column that
 * has an explicit width, and keeps a 5-unit margin. Example: width 500 with columns 100, auto and
 * 150 gives 500 − 250 − 5 = 245.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanraRa.Views.Converters
{
    [ValueConversion(typeof(object), typeof(double))]
    [MarkupExtensionReturnType(typeof(IValueConverter))]
    public class StarWidthConverter : MarkupExtension, IValueConverter
    {
        private static StarWidthConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var listview = value as ListView;
            double width = listview.Width;
            var gridView = listview.View as GridView;
            for(int i = 0; i < gridView.Columns.Count; i++)
            {
                // Auto-sized columns have NaN width. Double.Equals treats NaN as equal to NaN,
                // whereas == would not, so these columns are skipped instead of turning the result
                // into NaN.
                if(!gridView.Columns[i].Width.Equals(Double.NaN))
                    width -= gridView.Columns[i].Width;
            }
            
            return width - 5;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Shared lazily created instance, as in the other converters.
            return _converter ?? (_converter = new StarWidthConverter());
        }
    }
}
