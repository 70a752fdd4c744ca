/*
 * Type helpers: a fixed check for a few numeric types, and a search for public properties marked
 * with attribute T, which ObjectExtensions uses to choose which properties to read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Intel.FlexServices.Components.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsNumberType(this Type source)
        {
            // Only int, short, uint, double and decimal qualify; long, float, byte and nullable
            // forms such as int? return false.
            return (source == typeof (int)) ||
                   (source == typeof (short)) ||
                   (source == typeof (uint)) ||
                   (source == typeof (double)) ||
                   (source == typeof (decimal));
        }

        public static List<PropertyInfo> GetPropertiesWithAttribute<T>(this Type source)
        {
            var result = new List<PropertyInfo>();

            source.GetProperties().Apply(property =>
            {
                var attributes = property.GetCustomAttributes(typeof (T), false);

                // Properties without T are skipped. The callback returns Continue on both paths,
                // so every property is examined.
                if ((attributes == null) || (attributes.Length == 0))
                {
                    return ApplyAction.Continue;
                }

                result.Add(property);

                return ApplyAction.Continue;
            });

            return result;
        }
    }
}
