/*
 * Declares a handler type for content-changed events and an interface with a settable
 * animation-completed flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace Intel.Widi.MediaShare.Controls
{
    public delegate void ContentChangedEventHandler(object sender, ContentChangedRoutedEventArgs e);

    public interface IAnimationCompleted
    {
        bool IsAnimationCompleted { get; set; }
    }
}
