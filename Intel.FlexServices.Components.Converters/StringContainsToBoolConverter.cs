/*
 * Tells whether the bound value's text contains the string given as the parameter. ConvertBack
 * returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;

namespace Intel.FlexServices.Components.Converters
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class StringContainsToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be a string or null, because the cast throws for other types.
            var searchText = (string)parameter;

            if (string.IsNullOrEmpty(searchText) || value == null)
                return false;

            // Contains is case-sensitive, so "Error" is not found in "error".
            return value.ToString().Contains(searchText);
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
