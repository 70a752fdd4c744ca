/*
 * Combines several bound booleans into one Visibility. The result is visible when all of them are
 * true and collapsed otherwise, and any non-null parameter swaps the two.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Intel.FlexServices.Components.Converters
{
    public class MultiBoolToVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a bool, such as an unset binding, shows the element whatever
            // the parameter. An empty array counts as all true.
            if (values.Any(item => !(item is bool)))
                return Visibility.Visible;

            var invert = (parameter != null);
            var allTrue = values.All(item => (bool)item);
            if (allTrue)
                return invert ? Visibility.Collapsed : Visibility.Visible;

            return invert ? Visibility.Visible : Visibility.Collapsed;
        }

        [ExcludeFromCodeCoverage]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
