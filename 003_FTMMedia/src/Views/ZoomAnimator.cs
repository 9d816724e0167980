/*
 * Zooms an element by animating the translate and scale transforms in its RenderTransform group
 * toward ZoomPoint and ZoomFactor over ZoomDuration, using one storyboard. State reports the
 * progress for binding. Begin starts the zoom without waiting. BeginAsync waits on a cancellation
 * source that is released by the storyboard events, by Stop, by a newer run or by Dispose. Reset
 * jumps back to the identity transform. FrameworkElement must be set first, normally through the
 * Zoom attached property, so that the animations have targets.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared.ViewModels;

namespace FTM.Media.Views
{
    public class ZoomAnimator : ViewModelBase, IDisposable
    {
        /// <summary>
        /// A single storyboard that receives all four animations once an element is assigned.
        /// </summary>
        private readonly Storyboard _storyboard;

        /// <summary>
        /// Each animation holds one keyframe, which the ZoomPoint and ZoomFactor setters replace.
        /// </summary>
        private readonly DoubleAnimationUsingKeyFrames _translateXAnimation;
        private readonly DoubleAnimationUsingKeyFrames _translateYAnimation;
        private readonly DoubleAnimationUsingKeyFrames _scaleXAnimation;
        private readonly DoubleAnimationUsingKeyFrames _scaleYAnimation;

        private ZoomAnimatorState _state;
        private FrameworkElement _frameworkElement;
        private Duration _zoomDuration;
        private double _zoomFactor;
        private Point _zoomPoint;
        /// <summary>
        /// The source that a pending BeginAsync waits on. Cancelling it ends the wait.
        /// </summary>
        private CancellationTokenSource _delayCts;

        public FrameworkElement FrameworkElement
        {
            get => _frameworkElement;
            set
            {
                // For a non-null element, the animations are added and targeted at that element's
                // transforms. Setting null only clears the reference.
                if (value != null)
                {
                    _storyboard.Children.Add(_translateXAnimation);
                    _storyboard.Children.Add(_translateYAnimation);
                    _storyboard.Children.Add(_scaleXAnimation);
                    _storyboard.Children.Add(_scaleYAnimation);
                    // Targets come from the element's RenderTransform at this moment. If it is not
                    // a TransformGroup, or has no translate or scale transform, that pair of
                    // animations is left without a target.
                    SetupTranslateAnimations(value, _translateXAnimation, _translateYAnimation);
                    SetupScaleAnimation(value, _scaleXAnimation, _scaleYAnimation);
                }

                _frameworkElement = value;
            }
        }

        public ZoomAnimatorState State
        {
            get => _state;
            private set
            {
                if (_state == value) return;
                _state = value;
                RaisePropertyChanged(nameof(State));
            }
        }

        public Duration ZoomDuration
        {
            get => _zoomDuration;
            set
            {
                _zoomDuration = value;
                // All four animations and the storyboard share one duration.
                _translateXAnimation.Duration = _zoomDuration;
                _translateYAnimation.Duration = _zoomDuration;
                _scaleXAnimation.Duration = _zoomDuration;
                _scaleYAnimation.Duration = _zoomDuration;
                _storyboard.Duration = _zoomDuration;
                RaisePropertyChanged(nameof(ZoomDuration));
            }
        }

        public double ZoomFactor
        {
            get => _zoomFactor;
            set
            {
                _zoomFactor = value;

                // The keyframe is replaced, not edited. Its spline (0.42, 0, 0.58, 1) is the
                // standard ease-in-out curve. With one frame and the default uniform key time, it
                // lands at the end of the duration, starting from the property's current value.
                _scaleXAnimation.KeyFrames.Clear();
                _scaleYAnimation.KeyFrames.Clear();
                var scaleFrame = new SplineDoubleKeyFrame(_zoomFactor)
                {
                    KeySpline = new KeySpline(0.42d, 0d, 0.58d, 1d)
                };
                // The same frame object drives both scale axes, so the zoom is always uniform.
                _scaleXAnimation.KeyFrames.Add(scaleFrame);
                _scaleYAnimation.KeyFrames.Add(scaleFrame);
                RaisePropertyChanged(nameof(ZoomFactor));
            }
        }

        public Point ZoomPoint
        {
            get => _zoomPoint;
            set
            {
                _zoomPoint = value;
                _translateXAnimation.KeyFrames.Clear();
                _translateYAnimation.KeyFrames.Clear();

                // ZoomPoint values are the TranslateTransform X and Y offsets to reach, not a
                // centre on screen.
                var xFrame = new SplineDoubleKeyFrame(_zoomPoint.X)
                {
                    KeySpline = new KeySpline(0.42d, 0d, 0.58d, 1d)
                };

                var yFrame = new SplineDoubleKeyFrame(_zoomPoint.Y)
                {
                    KeySpline = new KeySpline(0.42d, 0d, 0.58d, 1d)
                };

                _translateXAnimation.KeyFrames.Add(xFrame);
                _translateYAnimation.KeyFrames.Add(yFrame);
                RaisePropertyChanged(nameof(ZoomPoint));
            }
        }

        public ZoomAnimator()
        {
            _storyboard = new Storyboard();
            // Built from the field defaults: point (0, 0) and factor 0. ZoomFactor must be set
            // before Begin, or the element scales down to nothing.
            _translateXAnimation = new DoubleAnimationUsingKeyFrames { Duration = _zoomDuration };
            _translateYAnimation = new DoubleAnimationUsingKeyFrames { Duration = _zoomDuration };
            var xFrame = new SplineDoubleKeyFrame(_zoomPoint.X)
            {
                KeySpline = new KeySpline(0.42d, 0d, 0.58d, 1d)
            };

            var yFrame = new SplineDoubleKeyFrame(_zoomPoint.Y)
            {
                KeySpline = new KeySpline(0.42d, 0d, 0.58d, 1d)
            };

            _translateXAnimation.KeyFrames.Add(xFrame);
            _translateYAnimation.KeyFrames.Add(yFrame);

            _scaleXAnimation = new DoubleAnimationUsingKeyFrames { Duration = _zoomDuration };
            _scaleYAnimation = new DoubleAnimationUsingKeyFrames { Duration = _zoomDuration };
            var scaleFrame = new SplineDoubleKeyFrame(_zoomFactor)
            {
                KeySpline = new KeySpline(0.42d, 0d, 0.58d, 1d)
            };
            _scaleXAnimation.KeyFrames.Add(scaleFrame);
            _scaleYAnimation.KeyFrames.Add(scaleFrame);

            // Both handlers release a pending BeginAsync; Completed also records the final state.
            _storyboard.Completed += StoryboardOnCompleted;
            _storyboard.CurrentStateInvalidated += StoryboardOnCurrentStateInvalidated;
        }

        private void StoryboardOnCompleted(object sender, EventArgs eventArgs)
        {
            // Reset runs the storyboard too, so its Reset state is kept rather than overwritten
            // with Completed.
            if (State != ZoomAnimatorState.Reset)
            {
                State = ZoomAnimatorState.Completed;
            }
            _delayCts?.Cancel();
        }

        private void StoryboardOnCurrentStateInvalidated(object sender, EventArgs e)
        {
            // Stop sets the state before stopping the storyboard, so this event sees Stopped and
            // ends the wait.
            if (State == ZoomAnimatorState.Stopped)
                _delayCts?.Cancel();
        }

        private static void SetupTranslateAnimations(UIElement uiElement, Timeline xAnimation, Timeline yAnimation)
        {
            if (!(uiElement.RenderTransform is TransformGroup rtGroup))
                return;

            // Only the first TranslateTransform in the group is animated.
            var tt = rtGroup.Children.FirstOrDefault(i => i is TranslateTransform);

            if (tt == null)
                return;

            var ttIdx = rtGroup.Children.IndexOf(tt);

            // With the translate transform at index 1, the path resolves to
            // RenderTransform.Children[1].X. The index is fixed here, so the group must not be
            // reordered afterwards.
            var xPath = new PropertyPath($"(0).(1)[{ttIdx}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, TranslateTransform.XProperty);
            var yPath = new PropertyPath($"(0).(1)[{ttIdx}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, TranslateTransform.YProperty);

            Storyboard.SetTarget(xAnimation, uiElement);
            Storyboard.SetTargetProperty(xAnimation, xPath);
            Storyboard.SetTarget(yAnimation, uiElement);
            Storyboard.SetTargetProperty(yAnimation, yPath);
        }

        private static void SetupScaleAnimation(UIElement uiElement, Timeline xAnimation, Timeline yAnimation)
        {
            if (!(uiElement.RenderTransform is TransformGroup rtGroup))
                return;

            // Only the first ScaleTransform in the group is animated.
            var tt = rtGroup.Children.FirstOrDefault(i => i is ScaleTransform);

            if (tt == null)
                return;

            var ttIdx = rtGroup.Children.IndexOf(tt);
            var xPath = new PropertyPath($"(0).(1)[{ttIdx}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, ScaleTransform.ScaleXProperty);
            var yPath = new PropertyPath($"(0).(1)[{ttIdx}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, ScaleTransform.ScaleYProperty);

            Storyboard.SetTarget(xAnimation, uiElement);
            Storyboard.SetTargetProperty(xAnimation, xPath);
            Storyboard.SetTarget(yAnimation, uiElement);
            Storyboard.SetTargetProperty(yAnimation, yPath);
        }

        /// <summary>
        /// Starts without waiting; use BeginAsync to wait for the end.
        /// </summary>
        public void Begin()
        {
            State = ZoomAnimatorState.Began;
            _storyboard.Begin();
        }
        /// <summary>
        /// Awaits the end of the animation, storyboard completed event will release the 
        /// task generated by Task.Delay
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        /// <exception cref="OperationCanceledException"></exception>
        public async Task BeginAsync(CancellationToken token = default)
        {
            // Ends any earlier run's wait. That run's finally block then sees a different source
            // and leaves this new run alone.
            _delayCts?.Cancel();
            _delayCts?.Dispose();
            var runCts = _delayCts = new CancellationTokenSource();

            State = ZoomAnimatorState.Began;
            _storyboard.Begin();

            // A caller's cancellation is routed into the source being awaited.
            using (token.Register(() => _delayCts?.Cancel()))
            {
                try
                {
                    // An infinite delay serves only as a wait until cancellation.
                    await Task.Delay(Timeout.Infinite, _delayCts.Token);
                }
                catch (OperationCanceledException)
                {
                    // An end caused by completion, Stop or a newer run returns normally; only the
                    // caller's cancellation rethrows.
                    if (token.IsCancellationRequested) throw;
                }
                finally
                {
                    // Runs on every exit; after completion it does nothing, and a newer run is
                    // left alone.
                    if (_delayCts == null || _delayCts == runCts)
                        Stop();
                }
            }
        }

        /// <summary>
        /// Resume and Pause set the state and pass the call to the storyboard; they only mean
        /// something after Begin.
        /// </summary>
        public void Resume()
        {
            State = ZoomAnimatorState.Resumed;
            _storyboard.Resume();
        }

        public void Pause()
        {
            State = ZoomAnimatorState.Paused;
            _storyboard.Pause();
        }

        public void Stop()
        {
            // Skipping after Completed keeps the zoomed values that the finished storyboard holds,
            // since stopping a storyboard removes its animated values.
            if (State == ZoomAnimatorState.Stopped || State == ZoomAnimatorState.Completed)
                return;

            State = ZoomAnimatorState.Stopped;
            _storyboard.Stop();
        }

        /// <summary>
        /// Zero duration, offset (0, 0) and factor 1 form the identity transform. Beginning and
        /// then seeking to zero applies it at once, and the Reset state stops the Completed handler
        /// from changing it.
        /// </summary>
        public void Reset()
        {
            State = ZoomAnimatorState.Reset;
            ZoomDuration = new Duration(TimeSpan.Zero);
            ZoomPoint = new Point(0, 0);
            ZoomFactor = 1d;
            _storyboard.Begin();
            _storyboard.SeekAlignedToLastTick(TimeSpan.Zero);
        }

        public void Dispose()
        {
            // Dispose managed components
            _delayCts?.Cancel();
            _delayCts?.Dispose();
            // Clearing the source lets a pending BeginAsync's finally block call Stop.
            _delayCts = null;

            // Only the Completed handler is detached here.
            if (_storyboard != null)
                _storyboard.Completed -= StoryboardOnCompleted;
        }
    }
}
