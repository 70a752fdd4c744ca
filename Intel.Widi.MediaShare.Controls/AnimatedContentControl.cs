/*
 * Animates a content swap. When non-null content replaces the old, a bitmap snapshot of the
 * content holder is painted onto a second panel, and the new content slides in vertically while it
 * fades up. OnApplyTemplate must run first to find both template parts. OnContentChanged then
 * takes the snapshot, and StartContentChangeAnimation resets the transforms and starts a
 * storyboard built by CreateStoryboard. When the storyboard completes, it restores opacity,
 * collapses the snapshot panel and flags content that implements IAnimationCompleted. Timings come
 * from AnimationsDuration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Intel.Widi.MediaShare.Controls
{
    /// <summary>
    /// The template must supply a Panel named PART_OldContentHolder for the snapshot and an element
    /// named PART_ContentHolder for the live content; without either one, content changes are not
    /// animated.
    /// </summary>
    [TemplatePart(Name = PART_OldContentHolder,
        Type = typeof(Panel))]
    [TemplatePart(Name = PART_ContentHolder,
        Type = typeof(UIElement))]

    public class AnimatedContentControl : NotifyingContentControl
    {
        private const string PART_ContentHolder = "PART_ContentHolder";
        /// <summary>
        /// Live content element: it is what gets rendered into the snapshot and what slides in. It
        /// stays null until OnApplyTemplate finds it.
        /// </summary>
        private UIElement _contentHolder;
        private const string PART_OldContentHolder = "PART_OldContentHolder";
        /// <summary>
        /// Shows the snapshot of the previous content as its Background while the new content
        /// animates, and is collapsed again when the storyboard ends.
        /// </summary>
        private Panel _oldContentHolder;

        public static readonly DependencyProperty FadeOutDurationProperty =
            DependencyProperty.Register("FadeOutDuration",
                                        typeof(Duration),
                                        typeof(AnimatedContentControl), new UIPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(400))));

        public static readonly DependencyProperty FadeInStartDurationProperty =
            DependencyProperty.Register("FadeInStartDuration",
                                        typeof(Duration),
                                        typeof(AnimatedContentControl), new UIPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(0))));

        /// <summary>
        /// Defaults to true; when false, OnContentChanged passes the change straight to the base
        /// class with no snapshot or storyboard.
        /// </summary>
        public static readonly DependencyProperty IsAnimatingProperty =
            DependencyProperty.Register("IsAnimating",
                                        typeof(bool),
                                        typeof(AnimatedContentControl), new PropertyMetadata(true));

        /// <summary>
        /// When true, the slide offset is negated, so the new content enters from above instead of
        /// from below.
        /// </summary>
        public static readonly DependencyProperty IsReversedProperty =
            DependencyProperty.Register("IsReversed",
                                        typeof(bool),
                                        typeof(AnimatedContentControl), new PropertyMetadata(false));

        public Duration FadeOutDuration
        {
            get { return (Duration)GetValue(FadeOutDurationProperty); }
            set { SetValue(FadeOutDurationProperty, value); }
        }

        public Duration FadeInStartDuration
        {
            get { return (Duration)GetValue(FadeInStartDurationProperty); }
            set { SetValue(FadeInStartDurationProperty, value); }
        }

        public bool IsAnimating
        {
            get { return (bool)GetValue(IsAnimatingProperty); }
            set { SetValue(IsAnimatingProperty, value); }
        }

        public bool IsReversed
        {
            get { return (bool)GetValue(IsReversedProperty); }
            set { SetValue(IsReversedProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _contentHolder = Template.FindName(PART_ContentHolder, this) as UIElement;
            // Debug.Assert only fires in debug builds; in a release build a missing part leaves
            // the field null, and OnContentChanged then skips the animation.
            System.Diagnostics.Debug.Assert(_contentHolder != null);

            _oldContentHolder = Template.FindName(PART_OldContentHolder, this) as Panel;
            System.Diagnostics.Debug.Assert(_oldContentHolder != null);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            // Clearing content (newContent null) never animates, and neither does a change before
            // the template is applied. A control with no size (collapsed or not laid out) has no
            // old content to capture.
            if (_contentHolder != null && _oldContentHolder != null && IsAnimating && newContent != null)
            {
                // The int cast in CreateBrushFromVisual truncates, so a width of 0.6 would give a
                // zero-pixel bitmap; requiring at least 1 on each side keeps both bitmap sizes
                // positive. When the check fails, the panel gets no background but the slide still
                // runs.
                _oldContentHolder.Background = ActualWidth >= 1 && ActualHeight >= 1 ? CreateBrushFromVisual(_contentHolder) : null;
                StartContentChangeAnimation();
            }

            base.OnContentChanged(oldContent, newContent);
        }

        static AnimatedContentControl()
        {
            // Points the default style key at this type, so the theme style that carries the
            // template with the two parts is the one chosen for it.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                 typeof(AnimatedContentControl),
                new FrameworkPropertyMetadata(typeof(AnimatedContentControl)));
        }

        private Brush CreateBrushFromVisual(Visual visual)
        {
            if (visual == null) { throw new ArgumentNullException("visual"); }

            // At 96 dpi one bitmap pixel matches one device-independent unit, and the size comes
            // from the control, not the visual; for example, 640.7 by 360.2 gives a 640 by 360
            // pixel bitmap.
            var target = new RenderTargetBitmap(
                (int)ActualWidth, (int)ActualHeight, 96, 96,
                PixelFormats.Pbgra32);

            target.Render(visual);

            var brush = new ImageBrush(target);
            // Freezing makes the brush immutable once the snapshot is in it.
            brush.Freeze();

            return brush;
        }

        private void StartContentChangeAnimation()
        {
            // These are base values set before the storyboard starts: Opacity 0 keeps the new
            // content hidden until the storyboard's first frame applies 0.2.
            _oldContentHolder.Visibility = System.Windows.Visibility.Visible;
            _contentHolder.Opacity = 0;

            // Both elements get a fresh TransformGroup on every change, so the storyboard's path
            // into Children[3] finds the TranslateTransform.
            ResetRenderTransform(_oldContentHolder);
            ResetRenderTransform(_contentHolder);

            BeginStoryboard(CreateStoryboard(_oldContentHolder, _contentHolder,
                (sender, args) =>
                {
                    // The storyboard uses FillBehavior.Stop, so on completion the animated values
                    // fall back to base values; these lines write the final state as base values,
                    // so the new content stays opaque and the snapshot panel stays hidden.
                    _contentHolder.Opacity = 1;
                    _oldContentHolder.Visibility = Visibility.Collapsed;

                    // The interface is looked up by its simple name on the runtime type of
                    // Content; a match gets IsAnimationCompleted set to true once the slide has
                    // finished.
                    if (Content != null && Content.GetType().GetInterface(typeof(IAnimationCompleted).Name) != null)
                    {
                        (Content as IAnimationCompleted).IsAnimationCompleted = true;
                    }
                }));
        }

        private void ResetRenderTransform(UIElement element)
        {
            // Reset the RenderTransform
            var renderTransform = new TransformGroup();
            // The child order is a contract with CreateStoryboard, whose property path animates
            // Children[3] and so needs the TranslateTransform in fourth place; the other three are
            // identity transforms.
            renderTransform.Children.Add(new RotateTransform(0));
            renderTransform.Children.Add(new ScaleTransform(1.0, 1.0));
            renderTransform.Children.Add(new SkewTransform());
            renderTransform.Children.Add(new TranslateTransform(0, 0));

            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = renderTransform;
        }

        private Storyboard CreateStoryboard(object oldTarget,
            object newTarget, EventHandler done = null)
        {
            // The new content starts one whole control height down, or up when IsReversed is set.
            var slideOffset = ActualHeight;
            // Example with ActualHeight 300: the new content sits at Y = 300 (or -300 when
            // reversed) from 0 ms to 500 ms, then moves to Y = 0 by 1100 ms, with the BackEase
            // amplitude of 0.4 carrying it slightly past 0 before it settles.
            var startPosition = 0.0;

            if (IsReversed)
            {
                slideOffset = slideOffset * -1;
            }

            var startTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0));
            var midTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(AnimationsDuration.FLICK_ANIMATION_DURATION));
            var endTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(AnimationsDuration.TOTAL_ANIMATION_DURATION));

            // FillBehavior.Stop drops every animated value when the storyboard ends, which is why
            // the completion handler writes the final values itself.
            var storyboard = new Storyboard() { FillBehavior = FillBehavior.Stop };

            // New Content Y Animation

            var newContentSlideUpKeyFrame = new EasingDoubleKeyFrame(slideOffset, startTime);
            var newContentSlideUpHoldKeyFrame = new EasingDoubleKeyFrame(slideOffset, midTime);
            var newContentOriginKeyFrame = new EasingDoubleKeyFrame(startPosition, endTime)
            {
                EasingFunction = new BackEase { EasingMode = EasingMode.EaseOut, Amplitude = 0.4 }
            };

            var newValueAnimation = new DoubleAnimationUsingKeyFrames();
            // Storyboard.Target is given the element itself rather than a name, so no name scope
            // is needed to resolve it.
            newValueAnimation.SetValue(Storyboard.TargetProperty, newTarget);
            newValueAnimation.SetValue(Storyboard.TargetPropertyProperty,
                new PropertyPath(
                    "(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.Y)"));
            newValueAnimation.KeyFrames.Add(newContentSlideUpKeyFrame);
            newValueAnimation.KeyFrames.Add(newContentSlideUpHoldKeyFrame);
            newValueAnimation.KeyFrames.Add(newContentOriginKeyFrame);
            storyboard.Children.Add(newValueAnimation);

            // Opacity animation

            var opacityStartKeyFrame = new EasingDoubleKeyFrame(0.2, startTime);
            // Opacity holds at 0.2 through the same 500 ms delay, then rises linearly to 1 at 1100
            // ms, in step with the slide.
            var opacityHoldKeyFrame = new EasingDoubleKeyFrame(0.2, midTime);
            var opacityFinalKeyFrame = new EasingDoubleKeyFrame(1, endTime);

            var opacityAnimation = new DoubleAnimationUsingKeyFrames();
            opacityAnimation.SetValue(Storyboard.TargetProperty, newTarget);
            opacityAnimation.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("Opacity"));
            opacityAnimation.KeyFrames.Add(opacityStartKeyFrame);
            opacityAnimation.KeyFrames.Add(opacityHoldKeyFrame);
            opacityAnimation.KeyFrames.Add(opacityFinalKeyFrame);
            storyboard.Children.Add(opacityAnimation);

            // Visibility

            var valueAnimation = new ObjectAnimationUsingKeyFrames();
            // Keeps the snapshot panel visible for the whole run and switches it to Collapsed at
            // 1100 ms; the completion handler repeats the collapse as a base value.
            valueAnimation.SetValue(Storyboard.TargetProperty, oldTarget);
            valueAnimation.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("Visibility"));
            var visiblityStartKeyFrame = new DiscreteObjectKeyFrame(Visibility.Visible, startTime);
            var visiblityKeyFrame = new DiscreteObjectKeyFrame(Visibility.Collapsed, endTime);
            valueAnimation.KeyFrames.Add(visiblityStartKeyFrame);
            valueAnimation.KeyFrames.Add(visiblityKeyFrame);
            storyboard.Children.Add(valueAnimation);

            if (done != null)
            {
                // The handler is attached before Freeze, because a frozen storyboard can no longer
                // be changed.
                storyboard.Completed += done;
            }

            storyboard.Freeze();

            return storyboard;
        }
    }
}
