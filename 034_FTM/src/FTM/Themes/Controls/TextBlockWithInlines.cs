using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FTM.Themes.Controls
{
    /// <summary>
    /// A text block whose text is made of inlines. The report fonts take its underline.
    /// </summary>
    public class TextBlockWithInlines : TextBlock
    {
        /// <summary>
        /// A one-pixel underline in the text's own colour (frozen).
        /// </summary>
        public static readonly TextDecoration UnderlineDecoration = CreateUnderline();

        private static TextDecoration CreateUnderline()
        {
            var decoration = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);
            decoration.Freeze();
            return decoration;
        }
    }
}
