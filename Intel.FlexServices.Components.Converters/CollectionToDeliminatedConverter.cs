/*
 * Turns a bound collection into one line of text for display. A sequence of reference-type items
 * is joined by the converter parameter, and a string-to-string dictionary becomes key: value
 * pairs. Null, other types or an empty dictionary give null, and ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using Intel.FlexServices.Components.Extensions;

namespace Intel.FlexServices.Components.Converters
{
    public class CollectionToDeliminatedConverter : IValueConverter
    {
        #region IValueConverter Members

        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // Covariance lets a List<string> match here, but a sequence of value types such as
            // List<int> does not. Neither does the dictionary, whose items are structs.
            if (value is IEnumerable<object>)
            {
                string delimiter = parameter != null ? parameter.ToString() : ", ";
                var items = value as IEnumerable<object>;
                return items.ToDelimited(delimiter);
            }
            else if (value is Dictionary<string, string>)
            {
                var dictionary = value as Dictionary<string, string>;
                if (dictionary.Count == 0)
                    return null;

                var text = string.Empty;
                var delimiter = string.Empty;

                var hasEntries = false;
                // The first key finds text empty and sets hasEntries, so every later entry is
                // preceded by "; ": {a:1, b:2} gives "a: 1; b: 2".
                dictionary.Keys.Apply(key =>
                {
                    if (string.IsNullOrEmpty(text))
                        hasEntries = true;

                    text += string.Format("{0}{1}: {2}", delimiter, key, dictionary[key]);
                    if (hasEntries)
                        delimiter = "; ";
                });

                return text;
            }

            return null;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
