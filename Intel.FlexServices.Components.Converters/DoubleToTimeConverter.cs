/*
 * Formats a number of seconds into a localized duration string built from the MainResources format
 * strings, with or without a minutes part. The value can be anything whose text parses as a
 * double, and ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using Intel.FlexServices.Components.Resources;

namespace Intel.FlexServices.Components.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleToTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var seconds = double.Parse(value.ToString());
            var span = TimeSpan.FromSeconds(seconds);

            // Minutes counts whole minutes, hours included, so 3725 seconds shows 62 minutes and 5
            // seconds. A count of exactly 1 gets no plural suffix.
            var minutes = (int)span.TotalMinutes;
            if (minutes > 0)
                return string.Format(MainResources.DoubleToTimeConverterMinutesText, minutes, minutes == 1 ? "" : MainResources.PluralMinuteSecondText, span.Seconds, span.Seconds == 1 ? "" : MainResources.PluralMinuteSecondText);
            
            // Under a minute only the seconds are shown, and span.Seconds drops the fraction, so
            // 45.7 seconds shows 45 seconds.
            return string.Format(MainResources.DoubleToTimeConverterSecondsText, span.Seconds, span.Seconds == 1 ? "" : MainResources.PluralMinuteSecondText);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
