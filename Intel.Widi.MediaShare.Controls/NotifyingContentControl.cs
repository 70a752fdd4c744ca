/*
 * Extends ContentControl so that each change of Content is announced as a bubbling routed event,
 * ContentChanged, which parent elements can handle. The static constructor adds a property-changed
 * callback to the Content metadata for this type. That callback wraps the old and new values in
 * ContentChangedRoutedEventArgs and raises the event on the changed control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Intel.Widi.MediaShare.Controls
{
    public class NotifyingContentControl : ContentControl
    {
        static NotifyingContentControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(NotifyingContentControl),
                new FrameworkPropertyMetadata(typeof(NotifyingContentControl)));

            // The override applies to this type and to types derived from it, such as
            // AnimatedContentControl, and ContentControl's own change handling still runs
            // alongside this callback.
            ContentProperty.OverrideMetadata(
                typeof(NotifyingContentControl),
                new FrameworkPropertyMetadata(OnContentChanged));

        }

        private static void OnContentChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as NotifyingContentControl;
            if (control == null)
            {
                return;
            }

            // Raise the Routed Event ContentChanged
            var args = new ContentChangedRoutedEventArgs(
                ContentChangedEvent, e.OldValue, e.NewValue);

            // The args carry no source, so RaiseEvent sets this control as the source.
            control.RaiseContentChangedEvent(args);
        }

        /// <summary>
        /// Bubble routing sends the event from the changed control up through each of its
        /// ancestors.
        /// </summary>
        public static readonly RoutedEvent ContentChangedEvent =
            EventManager.RegisterRoutedEvent(
                "ContentChanged",
                RoutingStrategy.Bubble,
                typeof(ContentChangedEventHandler),
                typeof(NotifyingContentControl));

        public event ContentChangedEventHandler ContentChanged
        {
            add { AddHandler(ContentChangedEvent, value); }
            remove { RemoveHandler(ContentChangedEvent, value); }
        }

        private void RaiseContentChangedEvent(ContentChangedRoutedEventArgs args)
        {
            this.RaiseEvent(args);
        }
    }
}
