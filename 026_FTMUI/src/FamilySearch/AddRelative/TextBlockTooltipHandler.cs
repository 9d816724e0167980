/*
 * ToolTipOpening handler that shows a trimmed TextBlock's tooltip only when the text does not fit.
 * It measures the full text with the block's own font settings and compares that width with the
 * rendered width.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;

namespace FTM.UI.FamilySearch.AddRelative
{
    internal static class TextBlockToolTipHandler
    {
        internal static void TextBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (!(sender is TextBlock textBlock))
                return;

            // When trimming is off, the tooltip is never suppressed.
            if (textBlock.TextTrimming != System.Windows.TextTrimming.None)
            {
                e.Handled = !IsTextTrimmed(textBlock);
            }
        }

        private static bool IsTextTrimmed(TextBlock textBlock)
        {
            var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            var formattedText = new FormattedText(textBlock.Text,
                Thread.CurrentThread.CurrentCulture,
                textBlock.FlowDirection,
                typeface,
                textBlock.FontSize,
                textBlock.Foreground);
            // For example, measuring 120 against an ActualWidth of 100 returns true, so Handled
            // stays false and the tooltip opens.
            return formattedText.Width > textBlock.ActualWidth;
        }
    }
}
