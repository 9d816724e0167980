/*
 * States for a zoom animator's playback and for a sound item's zoom transitions.
 */
using System.Windows;
using MPEG4;

namespace FTM.Media.Views
{
    public enum ZoomAnimatorState
    {
        Playing,
        Paused,
        Stopped,
        Reset,
        Completed
    };

    enum SoundItemZoomState
    {
        Zooming,
        Zoomed,
        UnZooming,
        UnZoomed
    }
}
