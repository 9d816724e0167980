using System;
using System.Drawing;
using System.Linq;

namespace FTM.Shared.Fonts
{
    /// <summary>
    /// Makes the fonts the charts and reports draw with. A family that is not installed falls back
    /// to the generic sans-serif family, and a style the family lacks falls back to one it has, so
    /// a chart saved on another machine still opens instead of throwing.
    /// </summary>
    public static class FontFactory
    {
        private static readonly FontStyle[] FallbackStyles = { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic };

        public static FontFamily CreateFontFamily(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                FontFamily installed = FontFamily.Families.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (installed != null)
                {
                    return installed;
                }
            }
            return FontFamily.GenericSansSerif;
        }

        public static Font CreateFont(string familyName, float emSize)
        {
            return CreateFont(CreateFontFamily(familyName), emSize, FontStyle.Regular);
        }

        public static Font CreateFont(string familyName, float emSize, FontStyle style)
        {
            return CreateFont(CreateFontFamily(familyName), emSize, style);
        }

        public static Font CreateFont(FontFamily family, float emSize)
        {
            return CreateFont(family, emSize, FontStyle.Regular);
        }

        /// <summary>
        /// The same family and size in another style.
        /// </summary>
        public static Font CreateFont(Font prototype, FontStyle style)
        {
            return CreateFont(prototype.FontFamily, prototype.Size, style);
        }

        /// <summary>
        /// Underline and strikeout are kept; if the family lacks the bold/italic part of the style,
        /// the first style it has is used instead.
        /// </summary>
        public static Font CreateFont(FontFamily family, float emSize, FontStyle style)
        {
            if (!family.IsStyleAvailable(style))
            {
                FontStyle decorations = style & (FontStyle.Underline | FontStyle.Strikeout);
                foreach (FontStyle fallback in FallbackStyles)
                {
                    if (family.IsStyleAvailable(fallback | decorations))
                    {
                        style = fallback | decorations;
                        break;
                    }
                }
            }
            return new Font(family, emSize, style);
        }
    }
}
