/*
 * Timeline with position, duration and text, which can be shown, hidden or reset.
 */
using System;
using System.Windows;

namespace FTM.Media.Views
{
    public interface ITimelineVM
    {
        bool IsVisible { get; set; }
        TimeSpan Position { get; set; }
        Duration Duration { get; set; }
        string TimelineText { get; }

        void Reset();
    }
}
