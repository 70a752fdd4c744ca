/*
 * Carries the old and new content of a content change along with a routed event;
 * NotifyingContentControl raises it as ContentChanged. Both values are set once at construction
 * and are read-only to handlers.
 */
using System.Windows;

namespace Intel.Widi.MediaShare.Controls
{
    public class ContentChangedRoutedEventArgs : RoutedEventArgs
    {
        public object OldContent { get; private set; }
        public object NewContent { get; private set; }

        public ContentChangedRoutedEventArgs(RoutedEvent routedEvent, object source, object oldContent, object newContent)
            : base(routedEvent, source)
        {
            this.OldContent = oldContent;
            this.NewContent = newContent;
        }

        /// <summary>
        /// Leaves Source unset, so the element that raises the event fills it in.
        /// </summary>
        public ContentChangedRoutedEventArgs(RoutedEvent routedEvent, object oldContent, object newContent)
            : base(routedEvent)
        {
            this.OldContent = oldContent;
            this.NewContent = newContent;
        }
    }
}
