/*
 * Adds the number given as the converter parameter to a numeric bound value. ConvertBack returns
 * null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Data;
using Intel.FlexServices.Components.Extensions;

namespace Intel.FlexServices.Components.Converters
{
    [ValueConversion(typeof(double), typeof(double))]
    public class NumberAdderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If either side is null or its text is not numeric, the value passes through
            // unchanged.
            if (value == null || parameter == null || !value.ToString().IsNumeric() || !parameter.ToString().IsNumeric())
                return value;

            var number = value.ToString().ToDouble();
            var addend = parameter.ToString().ToDouble();

            // The sum is a double whatever the input type: value 10 with parameter "5" gives 15.0.
            return number + addend;
        }

        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
