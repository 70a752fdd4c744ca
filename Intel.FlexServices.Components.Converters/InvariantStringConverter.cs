/*
 * Converts between values and culture-independent strings in both directions, so text written by
 * ConvertBack reads back through Convert whatever the user's culture. DataGridLength has its own
 * four-part text form. Other types go through a TypeDescriptor converter: the target type's
 * converter on the way in, and the runtime type's converter on the way out. Create returns a new
 * instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using Intel.FlexServices.Components.Extensions;
using System.Diagnostics.CodeAnalysis;

namespace Intel.FlexServices.Components.Converters
{
    [ExcludeFromCodeCoverage]
    public class InvariantStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // DataGridLength is stored as "value;unit;desired;display", the form written by
            // ConvertBack, for example "1.5;Star;1.5;300". Text that does not split into exactly
            // four parts, or no text, gives Auto.
            if (targetType == typeof(DataGridLength))
            {
                var input = (value as string ?? string.Empty).SplitOn(';', true);
                if (input.Length == 4)
                {
                    // Numbers parse with the invariant culture to match what ConvertBack writes. A
                    // part that is not a number throws, and so does a unit that is not a
                    // DataGridLengthUnitType name.
                    var length = System.Convert.ToDouble(input[0], System.Globalization.CultureInfo.InvariantCulture);
                    var unitType = (DataGridLengthUnitType)Enum.Parse(typeof(DataGridLengthUnitType), input[1]);
                    var desiredValue = System.Convert.ToDouble(input[2], System.Globalization.CultureInfo.InvariantCulture);
                    var displayValue = System.Convert.ToDouble(input[3], System.Globalization.CultureInfo.InvariantCulture);
                    return new DataGridLength(length, unitType, desiredValue, displayValue);
                }

                return DataGridLength.Auto;
            }

            // A null value yields the default of targetType: a new instance for value types, null
            // for the others.
            if (value == null)
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;

            // For example, the text "42" with an int target type comes back as the int 42.
            var converter = TypeDescriptor.GetConverter(targetType);
            return converter.ConvertFromInvariantString(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DataGridLength)
            {
                var gridLength = (DataGridLength)value;
                // Invariant formatting keeps the decimal point as ".", so the string splits and
                // parses the same way in any culture.
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1};{2};{3}", gridLength.Value, gridLength.UnitType, gridLength.DesiredValue, gridLength.DisplayValue);
            }

            if (value == null)
                return null;

            var converter = TypeDescriptor.GetConverter(value.GetType());
            return converter.ConvertToInvariantString(value);
        }

        #endregion

        public static InvariantStringConverter Create()
        {
            return new InvariantStringConverter();
        }
    }
}
