namespace Intel.Widi.MediaShare.Controls
{
    /// <summary>
    /// Millisecond durations shared by the content-switch storyboard; the new content holds for the
    /// first phase and settles during the second.
    /// </summary>
    public class AnimationsDuration
    {
        // Start animation duration
        public const int FLICK_ANIMATION_DURATION = 500;

        // End animation duration
        public const int SECONDARY_ANIMATION_DURATION = 600;

        // Total animation duration
        public const int TOTAL_ANIMATION_DURATION = FLICK_ANIMATION_DURATION + SECONDARY_ANIMATION_DURATION;
    }
}
