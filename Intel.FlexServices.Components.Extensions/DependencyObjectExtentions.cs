/*
 * Attaches and detaches change callbacks for a named property of a WPF object, using the property
 * descriptor that TypeDescriptor finds for it. Adding throws when the name doesn't resolve, while
 * removing quietly does nothing, so teardown code can call it for any name.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Intel.FlexServices.Components.Extensions
{
    public static class DependencyObjectExtentions
    {
        public static void AddValueChangedHandler(this DependencyObject dependencyObject, string propertyName, EventHandler handler)
        {
            // The lookup is by exact property name, and a name that doesn't resolve gives null.
            var propertyDescriptor = TypeDescriptor.GetProperties(dependencyObject)[propertyName];

            if (propertyDescriptor == null)
            {
                throw new ArgumentException(
                        string.Format(
                            Resources.ErrorResources.InvalidValueChangedHandler, 
                            propertyName, 
                            dependencyObject));
            }

            // Detaching later needs the same object, property name and handler instance passed to
            // RemoveValueChangedHandler.
            propertyDescriptor.AddValueChanged(dependencyObject, handler);
        }

        public static void RemoveValueChangedHandler(this DependencyObject dependencyObject, string propertyName, EventHandler handler)
        {
            var propertyDescriptor = TypeDescriptor.GetProperties(dependencyObject)[propertyName];

            if (propertyDescriptor == null)
            {
                return;
            }

            propertyDescriptor.RemoveValueChanged(dependencyObject, handler);
        }
    }
}
