using System.Windows;
using System.Windows.Interop;

namespace FTM.Shared.Controls.WPFUtils
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Makes the window the element is shown in draw in software, not on the graphics card
        /// (WPF content hosted in WinForms can draw wrongly otherwise). An element not shown yet
        /// is left as it is.
        /// </summary>
        public static void SetSoftwareRenderMode(this FrameworkElement element)
        {
            if (PresentationSource.FromVisual(element) is HwndSource source && source.CompositionTarget != null)
            {
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
        }
    }
}
