using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FTM.UI.Common
{
    /// <summary>
    /// Measuring helpers of the WPF person boxes.
    /// </summary>
    public static class WpfHelper
    {
        /// <summary>
        /// Whether the text, set in the block's font, is wider than the width the block was given,
        /// so the block would trim it.
        /// </summary>
        public static bool IsTextTrimmed(TextBlock textBlock, string text)
        {
            var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            var formattedText = new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, textBlock.FlowDirection,
                typeface, textBlock.FontSize, textBlock.Foreground);
            return formattedText.Width > textBlock.ActualWidth;
        }
    }
}
