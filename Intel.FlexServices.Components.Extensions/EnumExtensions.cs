/*
 * Converts between enum members and display text: a member's text is its DescriptionAttribute
 * value if it has one, and its name otherwise. GetDescriptionValue is the shared lookup, called
 * once per member by the list, pair and dictionary builders as they walk Enum.GetValues of T.
 * GetValueFromDescription goes the other way, scanning the enum's public fields for a given text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Intel.FlexServices.Components.Extensions
{
    public static class EnumExtensions
    {
        public static string GetStringValue(this Enum value)
        {
            // Enum.GetName returns null when the value matches no defined member, such as an
            // undefined number or a combination of flags.
            return Enum.GetName(value.GetType(), value);
        }

        public static string GetDescriptionValue(this Enum value)
        {
            // Combined flag values or undefined numbers give no matching field.
            var fieldInfo = value.GetType().GetField(value.ToString());

            var descriptionAttribute = fieldInfo?.GetCustomAttributes(typeof (DescriptionAttribute), false) as DescriptionAttribute[];

            // Falls back to the member name (or the value's text) when no Description attribute is present.
            return descriptionAttribute?.Length > 0
                        ? descriptionAttribute[0].Description
                        : value.ToString();
        }

        public static T GetValueFromDescription<T>(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new InvalidOperationException();
            }

            // A field with a Description matches only on that text, so its member name no longer
            // matches; a field without one matches on its name. The comparison is ordinal and
            // case-sensitive, and the first matching field wins.
            foreach (var field in type.GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name == description)
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }

            // Reached when no field's text equals description.
            throw new ArgumentException(
                    Resources.ErrorResources.NotFoundMessageText, 
                    Resources.ErrorResources.ExceptionDescriptionText);
        }

        public static List<string> GetDescriptionList<T>(this Enum value)
        {
            var enumValues = Enum.GetValues(typeof(T));

            var descriptionList = enumValues.Cast<Enum>().Select(val => val.GetDescriptionValue()).ToList();

            return descriptionList;
        }

        public static List<KeyValuePair<Enum, string>> GetDescriptionListWithValues<T>()
        {
            var enumValues = Enum.GetValues(typeof(T));

            var descriptionList = enumValues.Cast<Enum>().Select(val => new KeyValuePair<Enum,string>(val, val.GetDescriptionValue())).ToList();

            return descriptionList;
        }

        public static Dictionary<int, string> GetDescriptionDictionary<T>(this Enum value)
        {
            var descriptionDictionary = new Dictionary<int, string>();

            // This cast works only when T's underlying type is int; the array Enum.GetValues
            // returns can be viewed as int[] only in that case.
            var enumValues = (int[])Enum.GetValues(typeof(T));

            foreach (var enumValue in enumValues)
            {
                var enumObj = (Enum)Enum.ToObject(typeof(T), enumValue);
                // Enum members sharing the same number share one entry.
                descriptionDictionary[enumValue] = enumObj.GetDescriptionValue();
            }

            return descriptionDictionary;
        }

        public static List<T> EnumToList<T>()
        {
            var enumType = typeof(T);

            // Only enum types have Enum as their direct base type, so any other T is rejected, and
            // so is Enum itself.
            if (enumType.BaseType != typeof(Enum))
            {
                throw new ArgumentException(Resources.ErrorResources.InvalidTValueText);
            }

            return new List<T>((IEnumerable<T>)Enum.GetValues(enumType));
        }
    }
}
