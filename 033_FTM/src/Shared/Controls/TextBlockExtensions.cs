using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Sets the LargeFont property of the TextBlock. In addition (if Initializing) the source font size is
    /// looked up and to count by adding a preset number. Switching the UseLargeFonts from false -> true and back, is possible.
    /// </summary>
    public static class TextBlockExtensions
    {
        public static readonly DependencyProperty UseLargeFontsProperty = DependencyProperty.RegisterAttached(
            "UseLargeFonts", typeof(bool), typeof(TextBlockExtensions),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange,
                UseLargeFontsChanged));

        private static readonly DependencyProperty OriginalFontSizeProperty = DependencyProperty.RegisterAttached(
            "OriginalFontSize", typeof(double), typeof(TextBlockExtensions), new PropertyMetadata(-1d));

        public static bool GetUseLargeFonts(DependencyObject obj)
        {
            return (bool) obj.GetValue(UseLargeFontsProperty);
        }

        public static void SetUseLargeFonts(DependencyObject obj, bool value)
        {
            obj.SetValue(UseLargeFontsProperty, value);
        }

        /// <summary>
        /// Only the first enable records the original size, where -1 means none yet. Enlarging
        /// always starts from that size, so toggling never compounds: 12 becomes 13.5, off returns
        /// 12, and on again gives 13.5.
        /// </summary>
        private static void UseLargeFontsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fontProperty = GetFontSizeProperty(d);
            if (fontProperty != null)
            {
                if ((bool) e.NewValue) // new UseLargeFont value
                {
                    var originalFontSize = (double) d.GetValue(fontProperty);
                    if (GetOriginalFontSize(d) == -1)
                        SetOriginalFontSize(d, originalFontSize);
                    d.SetValue(fontProperty, EnlargeFont(GetOriginalFontSize(d)));
                }
                else if (GetOriginalFontSize(d) != -1)
                {
                    d.SetValue(fontProperty, GetOriginalFontSize(d));
                }
            }
        }

        private static double EnlargeFont(double originalSize)
        {
            return originalSize + 1.5;
        }

        private static DependencyProperty GetFontSizeProperty(DependencyObject d)
        {
            if (d is TextBlock)
                return TextBlock.FontSizeProperty;
            else if (d is Control)
                return Control.FontSizeProperty;
            else if (d is TextElement)
                return TextElement.FontSizeProperty;
            // Other element types have no known font size property and are left untouched.
            return null;
        }

        private static double GetOriginalFontSize(DependencyObject obj)
        {
            return (double) obj.GetValue(OriginalFontSizeProperty);
        }

        private static void SetOriginalFontSize(DependencyObject obj, double value)
        {
            obj.SetValue(OriginalFontSizeProperty, value);
        }

        #region ShowToolTipWhenOverflow

        /// <summary>
        /// Shows the tool tip when overflow.
        /// Hooks a mouse register in the PropertyChangedCallback so ApplyOverflowToolTip can call.
        /// When mouse enters the textblock, it checks whether the text overflows and calls ApplyOverflowToolTip() if needed.
        /// </summary>
        // Using a DependencyProperty as the backing store for ShowToolTipWhenOverflow.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowToolTipWhenOverflowProperty =
            DependencyProperty.RegisterAttached("ShowToolTipWhenOverflow", typeof(bool), typeof(TextBlockExtensions),
                new PropertyMetadata(false, PropertyChangedCallback));

        /// <summary>
        /// Gets the show tool tip when overflow.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static bool GetShowToolTipWhenOverflow(DependencyObject obj)
        {
            return (bool) obj.GetValue(ShowToolTipWhenOverflowProperty);
        }

        /// <summary>
        /// Sets the show tool tip when overflow.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public static void SetShowToolTipWhenOverflow(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowToolTipWhenOverflowProperty, value);
        }

        /// <summary>
        /// Properties the changed callback.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            if (textBlock != null)
            {
                // Remove ToolTip and MouseEnterEvent, in case we switch + hook it back.
                textBlock.ToolTip = null;
                textBlock.MouseEnter -= Textblock_MouseEnter;

                if ((bool) e.NewValue)
                {
                    // Hooking MouseEnter event
                    textBlock.MouseEnter += Textblock_MouseEnter;
                }
            }
        }

        /// <summary>
        /// We hook to the mouse activity, to apply ToolTips, even later (binding if overflow happens).
        /// If required, we create a ToolTip ad-hoc.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private static void Textblock_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight,
                    textBlock.FontStretch);
                // The text is measured on every mouse entry, so changes to text or size made after
                // the property was set are caught.
                FormattedText formattedText = new FormattedText(textBlock.Text, Thread.CurrentThread.CurrentUICulture,
                    textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground);

                // FormattedText.Width can be double -> we use 0.5 as rounding offset
                if (formattedText.Width > textBlock.ActualWidth + 0.5)
                {
                    // Apply the text to the tool tip
                    ApplyOverflowToolTip(textBlock, textBlock.Text);
                }
                else
                {
                    textBlock.ToolTip = null;
                }
            }
        }

        /// <summary> Styles the ToolTip and appends it the textblock. </summary>
        public static void ApplyOverflowToolTip(TextBlock textblock, string text)
        {
            const double paddingHorz = 4.0;
            const double paddingVert = 2.0;

            // A new tooltip is built on each overflowing entry, so it picks up the current font.
            var toolTip = new ToolTip
            {
                Content = text,
                FontSize = textblock.FontSize,
                FontStyle = textblock.FontStyle,
                FontWeight = textblock.FontWeight,
                Placement = System.Windows.Controls.Primitives.PlacementMode.Relative
            };

            toolTip.Padding = new Thickness(textblock.Padding.Left + paddingHorz, textblock.Padding.Top + paddingVert,
                textblock.Padding.Right + paddingHorz, textblock.Padding.Bottom + paddingVert);
            toolTip.BorderThickness = new Thickness(1.0);
            // The offsets are the negative of padding plus the 1.0 border: -3 vertically and -5
            // horizontally. This places the tooltip's text over the text block's own text.
            toolTip.VerticalOffset = -paddingVert - 1.0;
            toolTip.HorizontalOffset = -paddingHorz - 1.0;

            textblock.ToolTip = toolTip;
        }

        #endregion ShowToolTipWhenOverflow
    }
}
