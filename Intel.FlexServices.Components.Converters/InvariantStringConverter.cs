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
                    var v1 = System.Convert.ToDouble(input[0], System.Globalization.CultureInfo.InvariantCulture);
                    var v2 = (DataGridLengthUnitType)Enum.Parse(typeof(DataGridLengthUnitType), input[1]);
                    var v3 = System.Convert.ToDouble(input[2], System.Globalization.CultureInfo.InvariantCulture);
                    var v4 = System.Convert.ToDouble(input[3], System.Globalization.CultureInfo.InvariantCulture);
                    return new DataGridLength(v1, v2, v3, v4);
                }

                return DataGridLength.Auto;
            }

            // A null value yields the default of targetType: a new instance for value types, null
            // for the others.
            if (value == null)
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;

            // Parsing with the invariant culture lets text stored on one locale read back the same
            // on another.
            var converter = TypeDescriptor.GetConverter(targetType);
            return converter.ConvertFromInvariantString(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DataGridLength)
            {
                var gridLength = (DataGridLength)value;
                // Invariant formatting keeps "." as the decimal mark, so Convert can parse the
                // text on any locale.
                var v = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1};{2};{3}", gridLength.Value, gridLength.UnitType, gridLength.DesiredValue, gridLength.DisplayValue);
                return v;
            }

            if (value == null)
                return null;

            var converter = TypeDescriptor.GetConverter(value.GetType());
            var s = converter.ConvertToInvariantString(value);
            return s;
        }

        #endregion

        public static InvariantStringConverter Create()
        {
            return new InvariantStringConverter();
        }
    }
}
