using System.Windows;
using System.Windows.Input;

namespace Intel.Widi.MediaShare.Client.Behaviors
{
    public static class FlipAndTapBehaviorDataStore
    {
        /// <summary>
        /// Minimum drag length for a motion to count as a flick.
        /// </summary>
        public const double ImageFlickMinLength = 75; // a simple arbitrary value.
        /// <summary>
        /// With 300 the ghost is 150 high.
        /// </summary>
        public const double ImageFlickVectorWidth = 300; // a simple arbitrary value. Half of this value determines the height of the ghost
        /// <summary>
        /// Movement below this threshold is treated as a tap.
        /// </summary>
        public const double ImageTapTreshold = 40; // a simple arbitrary value.

        /// <summary>
        /// The visual element that was tapped. This may be null if the behavior is being 
        /// exercised with simulated input.
        /// </summary>
        public static UIElement StartElement = null;

        /// <summary>
        /// Where the tap happened.
        /// </summary>
        public static TouchPoint StartPoint;

        /// <summary>
        /// The flick data to be passed into the FlickQuadBorderBehavior.
        /// </summary>
        public static object FlickData = null;

        /// <summary>
        /// Static fields are shared by every behavior instance, so only one tap or flick can be in
        /// progress at a time.
        /// </summary>
        public static ICommand TapStoreCommand = null;
    }
}
