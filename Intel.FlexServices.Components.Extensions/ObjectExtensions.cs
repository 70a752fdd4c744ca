/*
 * Uses reflection on an object's runtime type to read its public property values into
 * name-to-value dictionaries: either every non-indexed property, or only the properties that carry
 * attribute T. It also makes shallow copies through the non-public MemberwiseClone, and tests
 * whether an object is an instance of a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Intel.FlexServices.Components.Extensions
{
    public static class ObjectExtensions
    {
        public static Dictionary<string,object> GetPropertyValueCollection(this object item)
        {
            var propertyValueCollection = new Dictionary<string, object>();

            var type = item.GetType();

            // Only public instance properties are read; indexed properties are skipped.
            type.GetProperties().Where(property => property.GetIndexParameters().Length == 0).Apply(property =>
            {
                // GetValue runs each getter, and an exception thrown by a getter comes out wrapped
                // in TargetInvocationException.
                propertyValueCollection.Add(property.Name, property.GetValue(item, null));
            });

            return propertyValueCollection;
        }

        public static Dictionary<string, object> GetPropertyValueCollection<T>(this object item) 
        {
            var propertyValueCollection = new Dictionary<string, object>();

            var type = item.GetType();

            // Only attributes declared directly on each property are considered, because
            // GetPropertiesWithAttribute asks for attributes without inheritance.
            type.GetPropertiesWithAttribute<T>().Apply(property =>
            {
                propertyValueCollection.Add(property.Name, property.GetValue(item, null));
            });

            return propertyValueCollection;
        }

        public static T CloneObject<T>(this T obj) where T : class
        {
            if (obj == null)
            {
                return default(T);
            }

            // The copy uses the runtime type, not T, so a derived object is copied in full. The
            // copy is shallow: its reference-typed fields point at the same objects as the
            // original's.
            var memberwiseClone = obj.GetType().GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)memberwiseClone.Invoke(obj, null);
        }

        public static bool IsImplementationOf(this object source, Type type)
        {
            // The argument order is reversed from IsInstanceOfType: source is the object and type
            // is the candidate class or interface. A null source gives false.
            return type.IsInstanceOfType(source);
        }
    }
}
