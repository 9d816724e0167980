using System.Windows;
using System.Windows.Controls;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// The attached MaxLines of a report text block: at most that many lines are shown, the rest
    /// cut off with an ellipsis. 0 (the default) sets no limit.
    /// </summary>
    public static class TextBlockMaxLines
    {
        public static readonly DependencyProperty MaxLinesProperty = DependencyProperty.RegisterAttached(
            "MaxLines", typeof(int), typeof(TextBlockMaxLines),
            new PropertyMetadata(0, (d, e) =>
            {
                if (d is TextBlock textBlock && (int)e.NewValue > 0)
                    SetupTextBlock(textBlock);
            }));

        public static int GetMaxLines(TextBlock obj)
        {
            return (int)obj.GetValue(MaxLinesProperty);
        }

        public static void SetMaxLines(TextBlock obj, int value)
        {
            obj.SetValue(MaxLinesProperty, value);
        }

        /// <summary>
        /// Limits the block's height to MaxLines lines of its present font.
        /// </summary>
        public static void SetupTextBlock(TextBlock textBlock)
        {
            double lineHeight = double.IsNaN(textBlock.LineHeight) || textBlock.LineHeight <= 0
                ? textBlock.FontSize * textBlock.FontFamily.LineSpacing
                : textBlock.LineHeight;
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            textBlock.MaxHeight = lineHeight * GetMaxLines(textBlock);
        }
    }
}
