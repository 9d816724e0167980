/*
 * Defines the drawing surface that report layouts emit into: text, images, lines, filled and
 * stroked rectangles, embedded containers and page-split separators. It also defines a hook for
 * items that draw themselves into such a surface. SerializableRenderer implements this surface by
 * recording each call as a replayable command.
 */
using System.Windows;
using System.Windows.Media;
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Reports
{
    public interface ILayoutResult
    {
        void RenderText(string text, Rect frame, TextAttributes attrs, FormatExtras extras = null);
        void RenderImage(ImageSource src, Rect frame);
        void StrokeLine(Point x, Point y, Pen pen);
        void StrokeRect(Rect rect, CornerRadius? corners, Pen pen);
        void FillRect(Rect bounds, CornerRadius? cornerRadius, Brush background);
        void AddContainer(FrameworkElement container, GeneralTransform transform);
        void AddSeparator(double top);
    }
    public interface IReportItemCustomRenderer
    {
        void RenderLayout(ILayoutResult renderer, GeneralTransform transform);
    }

    public enum ContainerType
    {
        None,
        PageContents
    }
}
