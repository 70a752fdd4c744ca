/*
 * Reports whether a bound value is present: true for a non-null value other than the empty string,
 * false otherwise, and the reverse when any parameter is given.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;

namespace Intel.FlexServices.Components.Converters
{
    public class NullToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var invert = parameter != null;
            // Only the exact empty string counts as missing, so " " counts as present.
            if (value != null && !value.Equals(string.Empty))
            {
                return !invert;
            }

            return invert;
        }
        
        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}
