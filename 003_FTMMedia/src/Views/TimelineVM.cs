/*
 * Holds the playback position and duration and formats them as "m:ss/m:ss" text for the view.
 * Setting either value raises a change only for TimelineText. The constructor resets both to zero.
 */
using FTM.Shared.ViewModels;
using System;
using System.Windows;

namespace FTM.Media.Views
{
    public class TimelineVM : ViewModelBase, ITimelineVM
    {
        private TimeSpan _position;
        private Duration _duration;
        private bool _isVisible;

        public bool IsVisible {
            get => _isVisible;
            set {
                if (_isVisible == value) return;
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public TimeSpan Position
        {
            get => _position;
            set
            {
                if (_position == value) return;
                // The position is clamped to the duration; for example, 2:05 against a 2:00
                // duration is stored as 2:00.
                _position = value.TotalMilliseconds > Duration.TimeSpan.TotalMilliseconds ? Duration.TimeSpan : value;
                RaisePropertyChanged(nameof(TimelineText));
            }
        }

        public Duration Duration
        {
            get => _duration;
            set
            {
                if (_duration == value) return;
                _duration = value;
                RaisePropertyChanged(nameof(TimelineText));
            }
        }

        /// <summary>
        /// Uses the Minutes and Seconds parts; 83 seconds shows as "1:23". A duration with no time
        /// span shows "0:00".
        /// </summary>
        public string TimelineText => $"{Position.Minutes}:{Position.Seconds:00}/" + (Duration.HasTimeSpan
                                          ? $"{Duration.TimeSpan.Minutes}:{Duration.TimeSpan.Seconds:00}"
                                          : "0:00");

        public void Reset()
        {
            // After Reset the text reads "0:00/0:00".
            Position = TimeSpan.Zero;
            Duration = new Duration(TimeSpan.Zero);
        }

        public TimelineVM()
        {
            Reset();
        }
    }
}
