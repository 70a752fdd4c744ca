/*
 * Returns true when the bound value's text differs from the string parameter, comparing
 * case-sensitively. ConvertBack returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;

namespace Intel.FlexServices.Components.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringNotEqualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value differs only from a non-null parameter. A non-null value compared with
            // a null parameter gives true.
            if (value == null)
                return parameter != null;

            return !value.ToString().Equals((string)parameter);
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
