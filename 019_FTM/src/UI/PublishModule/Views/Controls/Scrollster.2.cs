/*
 * Delegate for Scrollster scroll events, plus an enum that picks the X or Y axis.
 */
using System.Windows;

namespace FTM.UI.PublishModule.Views.Controls
{
    public delegate void ScrollsterScrollEventHandler(object sender, ScrollsterEventArgs args);

    
    public enum Coords { X, Y }
}
