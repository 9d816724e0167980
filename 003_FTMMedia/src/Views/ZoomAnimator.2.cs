/*
 * Animates a zoom on a FrameworkElement with one Storyboard that drives the TranslateTransform and
 * ScaleTransform found in the element's RenderTransform TransformGroup. Setting FrameworkElement
 * adds the four animations to the storyboard and points them at those transforms. ZoomPoint,
 * ZoomFactor and ZoomDuration set targets and timing, and Begin, Pause, Resume, Stop and Reset
 * control playback. State follows those calls, becomes Completed when the storyboard finishes, and
 * raises PropertyChanged for bindings. The Zoom attached property sets the element and disposes
 * the animator when it is replaced.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FTM.Shared.ViewModels;

namespace FTM.Media.Views
{
    public class ZoomAnimator : BaseVM, IDisposable
    {
        /// <summary>
        /// A single storyboard runs translate and scale together, so both reach their targets at
        /// the same moment.
        /// </summary>
        private readonly Storyboard _storyboard;
        private readonly DoubleAnimation _translateXAnimation;
        private readonly DoubleAnimation _translateYAnimation;
        private readonly DoubleAnimationUsingKeyFrames _scaleXAnimation;
        private readonly DoubleAnimationUsingKeyFrames _scaleYAnimation;

        private ZoomAnimatorState _state;
        private FrameworkElement _frameworkElement;
        private Duration _zoomDuration;
        private double _zoomFactor;
        private Point _zoomPoint;


        public FrameworkElement FrameworkElement
        {
            get { return _frameworkElement; }
            set
            {
                // Animations are added and targeted only for a non-null element; null just clears
                // the reference, and if the element lacks a transform, the matching pair stays
                // untargeted.
                if (value != null)
                {
                    _storyboard.Children.Add(_translateXAnimation);
                    _storyboard.Children.Add(_translateYAnimation);
                    _storyboard.Children.Add(_scaleXAnimation);
                    _storyboard.Children.Add(_scaleYAnimation);
                    SetupTranslateAnimations(value, _translateXAnimation, _translateYAnimation);
                    SetupScaleAnimation(value, _scaleXAnimation, _scaleYAnimation);

                }
                _frameworkElement = value;
            }
        }

        public ZoomAnimatorState State
        {
            get { return _state; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same state again
                // raises nothing.
                if (_state == value) return;
                _state = value;
                RaisePropertyChanged(nameof(State));
            }
        }

        public Duration ZoomDuration
        {
            get { return _zoomDuration; }
            set
            {
                // Every animation and the storyboard share one duration, which keeps translate and
                // scale in step.
                _zoomDuration = value;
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
            get { return _zoomFactor; }
            set
            {
                _zoomFactor = value;
                // Both scale animations are rebuilt around one shared ease-in-out spline key
                // frame, so X and Y scale stay equal; a factor of 2.5 scales the element to 2.5
                // times its size along each axis.
                _scaleXAnimation.KeyFrames.Clear();
                _scaleYAnimation.KeyFrames.Clear();
                var keyFrame = new SplineDoubleKeyFrame(_zoomFactor) { KeySpline = new KeySpline(0.42, 0.0, 0.58, 1.0) };
                _scaleXAnimation.KeyFrames.Add(keyFrame);
                _scaleYAnimation.KeyFrames.Add(keyFrame);
                RaisePropertyChanged(nameof(ZoomFactor));
            }
        }

        public Point ZoomPoint
        {
            get { return _zoomPoint; }
            set
            {
                _zoomPoint = value;
                // Only To is set, so each translate animation starts from the transform's current
                // offset; the point is a TranslateTransform offset, not a screen position.
                _translateXAnimation.To = _zoomPoint.X;
                _translateYAnimation.To = _zoomPoint.Y;
            }
        }

        public ZoomAnimator()
        {
            _storyboard = new Storyboard();
            var ease = new PowerEase { EasingMode = EasingMode.EaseInOut, Power = 2.75 };
            // The targets start from the fields' defaults, so until ZoomFactor is set the scale
            // frames aim at 0 and the translation aims at (0, 0).
            _translateXAnimation = new DoubleAnimation(_zoomPoint.X, _zoomDuration) { EasingFunction = ease };
            _translateYAnimation = new DoubleAnimation(_zoomPoint.Y, _zoomDuration) { EasingFunction = ease };
            _scaleXAnimation = new DoubleAnimationUsingKeyFrames { Duration = _zoomDuration };
            _scaleYAnimation = new DoubleAnimationUsingKeyFrames { Duration = _zoomDuration };
            var keyFrame = new SplineDoubleKeyFrame(_zoomFactor) { KeySpline = new KeySpline(0.42, 0.0, 0.58, 1.0) };
            _scaleXAnimation.KeyFrames.Add(keyFrame);
            _scaleYAnimation.KeyFrames.Add(keyFrame);
            _storyboard.Completed += StoryboardOnCompleted;
        }

        private void StoryboardOnCompleted(object sender, EventArgs eventArgs)
        {
            State = ZoomAnimatorState.Completed;
        }

        private static void SetupTranslateAnimations(UIElement uiElement, Timeline xAnimation, Timeline yAnimation)
        {
            var transformGroup = uiElement.RenderTransform as TransformGroup;
            var translateTransform = transformGroup?.Children.FirstOrDefault(c => c is TranslateTransform);
            // Without a TransformGroup that holds a TranslateTransform, the translate animations
            // stay untargeted and the element does not move.
            if (translateTransform == null) return;
            var index = transformGroup.Children.IndexOf(translateTransform);
            // Builds an indexed path into the group; with the TranslateTransform at index 1, for
            // example, it resolves to RenderTransform.Children[1].X.
            var xPropertyPath = new PropertyPath(
                $"(0).(1)[{index}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, TranslateTransform.XProperty);
            var yPropertyPath = new PropertyPath(
                $"(0).(1)[{index}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, TranslateTransform.YProperty);

            Storyboard.SetTarget(xAnimation, uiElement);
            Storyboard.SetTargetProperty(xAnimation, xPropertyPath);

            Storyboard.SetTarget(yAnimation, uiElement);
            Storyboard.SetTargetProperty(yAnimation, yPropertyPath);
        }

        private static void SetupScaleAnimation(UIElement uiElement, Timeline xAnimation, Timeline yAnimation)
        {
            var transformGroup = uiElement.RenderTransform as TransformGroup;
            var scaleTransform = transformGroup?.Children.FirstOrDefault(c => c is ScaleTransform);
            // The ScaleTransform's index can differ from the translate's; at index 0, for example,
            // the path resolves to RenderTransform.Children[0].ScaleX.
            if (scaleTransform == null) return;
            var index = transformGroup.Children.IndexOf(scaleTransform);
            var xPropertyPath = new PropertyPath(
                $"(0).(1)[{index}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, ScaleTransform.ScaleXProperty);
            var yPropertyPath = new PropertyPath(
                $"(0).(1)[{index}].(2)", UIElement.RenderTransformProperty, TransformGroup.ChildrenProperty, ScaleTransform.ScaleYProperty);

            Storyboard.SetTarget(xAnimation, uiElement);
            Storyboard.SetTargetProperty(xAnimation, xPropertyPath);

            Storyboard.SetTarget(yAnimation, uiElement);
            Storyboard.SetTargetProperty(yAnimation, yPropertyPath);
        }

        public void Begin()
        {
            _storyboard.Begin();
            // These methods set State themselves; only the end of the animation comes from the
            // storyboard, through Completed.
            State = ZoomAnimatorState.Playing;
        }

        public void Resume()
        {
            _storyboard.Resume();
            State = ZoomAnimatorState.Playing;
        }

        public void Pause()
        {
            _storyboard.Pause();
            State = ZoomAnimatorState.Paused;
        }

        public void Stop()
        {
            // Skipped when already stopped or completed, because Storyboard.Stop would remove the
            // animated values and the finished zoom would snap back.
            if (State == ZoomAnimatorState.Stopped || State == ZoomAnimatorState.Completed) return;
            _storyboard.Stop();
            State = ZoomAnimatorState.Stopped;
        }

        public void Reset()
        {            
            // A zero duration with the identity point and a factor of 1 makes Begin return the
            // element at once to no offset and scale 1. These setters also replace the values the
            // next zoom would use, so they must be set again before it.
            ZoomDuration = new Duration(TimeSpan.Zero);
            ZoomPoint = new Point(0, 0);
            ZoomFactor = 1;
            _storyboard.Begin();
            State = ZoomAnimatorState.Reset;            
        }

        public void Dispose()
        {
            // Only the Completed handler is removed; the animations stay in the storyboard and
            // stay targeted at the element.
            if (_storyboard != null) _storyboard.Completed -= StoryboardOnCompleted;
        }
    }
}
