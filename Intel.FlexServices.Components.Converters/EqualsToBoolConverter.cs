using System;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;


namespace Intel.FlexServices.Components.Converters
{
    public class EqualsToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public EqualsToBoolConverter()
        {
        }
        /// <summary>
        /// Function to Apply the Convertion
        /// </summary>
        /// <param name="value">Value that will be compared.</param>
        /// <param name="targetType">Must be type Boolean, if not it makes no sense.</param>
        /// <param name="parameter">Value to compare with.</param>
        /// <param name="culture">CultuteInfo.</param>
        /// <returns>Returns a Boolean true when both are Equal.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value matches only a null parameter.
            if (value == null)
                return parameter == null;

            if (value.GetType().IsAssignableFrom(typeof(string)))
                return value.Equals(parameter);

            // Ints and longs are compared by their text against the parameter. So 5 matches the
            // string "5" but not a boxed 5.
            if (value.GetType().IsAssignableFrom(typeof(int)))
                return value.ToString().Equals(parameter);

            if (value.GetType().IsAssignableFrom(typeof(long)))
                return value.ToString().Equals(parameter);

            // Equals compares values, so equal values held in separate instances match.
            return Equals(value, parameter);
        }

        /// <summary>
        /// Method for TwoWay Databindings
        /// </summary>
        /// <returns>Not Implemented Exception.</returns>
        [ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
