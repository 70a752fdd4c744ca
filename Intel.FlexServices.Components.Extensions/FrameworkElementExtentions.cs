/*
 * Moves keyboard focus away from an element and then back to it, once forward and once backward.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace Intel.FlexServices.Components.Extensions
{
    public static class FrameworkElementExtentions
	{
        [ExcludeFromCodeCoverage]
        public static void ApplyChanges(this FrameworkElement frameworkElement)
        {
            var traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
            // Losing focus is when bindings that update on LostFocus, such as TextBox.Text by
            // default, write the element's value to their source.
            frameworkElement.MoveFocus(traversalRequest);
            frameworkElement.Focus();
            traversalRequest = new TraversalRequest(FocusNavigationDirection.Previous);
            frameworkElement.MoveFocus(traversalRequest);
            frameworkElement.Focus();
        }
	}
}
