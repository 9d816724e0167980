using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using FTM.Charting.Shared.Drawing;
using FTM.Shared.PersonFormatUtilities;

namespace FTM.Reports.Interfaces
{
    /// <summary>
    /// Receives a laid-out page as drawing primitives: the screen, the printer and the page
    /// exporters (PDF, image) implement it.
    /// </summary>
    public interface IPrimitivesRenderer
    {
        void StartPage(Size pageSize);
        void ClosePage();
        void DrawImage(ImageSource src, Rect frame, bool isMainObject);
        void DrawText(string text, TextAttributes attrs, FormatExtras extras, Rect frame);
        void DrawTextOutlined(string text, TextAttributes attrs, Color color, FormatExtras extras, Rect frame);
        void DrawLine(Pen pen, Point x, Point y);
        void DrawChartRectangle(ChartBrush brush, Pen pen, Rect rect, double cornerR);
        void DrawRectangle(Brush brush, Pen pen, Rect rect, double cornerR);
        void DrawPath(Brush brush, Pen pen, IPathInfo path);
        void PushTransform(Transform tr);
        void PushClip(Rect clip);
        void Pop();
    }

    /// <summary>
    /// A path handed to DrawPath; renderers look for the forms they can draw
    /// (IPathDecompositor, a GDI+ path provider).
    /// </summary>
    public interface IPathInfo { }

    /// <summary>
    /// A path given as its line runs and arcs, in order.
    /// </summary>
    public interface IPathDecompositor : IEnumerable<PathDecomposedElement> { }

    /// <summary>
    /// The look of a text run: brush, size, font and alignment.
    /// </summary>
    public class TextAttributes
    {
        public Brush Color { get; }
        public double Size { get; }
        public FontFamily Font { get; }
        public FontStyle Style { get; }
        public FontWeight Weight { get; }
        public FontStretch Stretch { get; }
        public TextAlignment TextAlignment { get; }
        public TextTrimming TextTrimming { get; }
        public FontCapitals Capitals { get; }
        public TextDecorationCollection Decorations { get; }
        /// <summary>
        /// Wrap at the frame width instead of keeping one line.
        /// </summary>
        public bool ForceLimitedWidth { get; set; }

        public TextAttributes(Brush color, double size, FontFamily font, FontStyle style, FontWeight weight, FontStretch stretch,
                              TextAlignment alignment, TextTrimming trimming, FontCapitals capitals = FontCapitals.Normal,
                              TextDecorationCollection decorations = null)
        {
            Color = color;
            Size = size;
            Font = font;
            Style = style;
            Weight = weight;
            Stretch = stretch;
            TextAlignment = alignment;
            TextTrimming = trimming;
            Capitals = capitals;
            Decorations = decorations;
        }

        /// <summary>
        /// Takes the look of a laid-out run, with the alignment and trimming of its text block.
        /// </summary>
        public TextAttributes(Run run)
            : this(run.Foreground, run.FontSize, run.FontFamily, run.FontStyle, run.FontWeight, run.FontStretch,
                   (run.Parent as System.Windows.Controls.TextBlock)?.TextAlignment ?? TextAlignment.Left,
                   (run.Parent as System.Windows.Controls.TextBlock)?.TextTrimming ?? TextTrimming.None,
                   run.Typography.Capitals, run.TextDecorations)
        {
        }

        /// <summary>
        /// The same look written in another brush.
        /// </summary>
        public TextAttributes Clone(Brush color)
        {
            return new TextAttributes(color, Size, Font, Style, Weight, Stretch, TextAlignment, TextTrimming, Capitals, Decorations)
            {
                ForceLimitedWidth = ForceLimitedWidth
            };
        }

        public FormattedText CreateFormattedText(string text)
        {
            var formatted = new FormattedText(text ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                                              new Typeface(Font, Style, Weight, Stretch), Size, Color)
            {
                TextAlignment = TextAlignment,
                Trimming = TextTrimming
            };
            if (Decorations != null)
                formatted.SetTextDecorations(Decorations);
            return formatted;
        }
    }
}
