/*
 * Zoom states of a sound item, including transitions into and out of full screen.
 */
using System.Windows;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using System.Windows.Media;
using IO = System.IO;


namespace FTM.Media.Views
{
    public enum SoundItemZoomState { Zooming, Zoomed, UnZooming, UnZoomed, ZoomingToFullScreen, ZoomingFromFullScreen }
}
