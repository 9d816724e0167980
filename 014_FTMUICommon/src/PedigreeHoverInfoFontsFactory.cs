/*
 * Supplies the shared Segoe UI fonts for pedigree hover info in regular, bold and underlined-bold
 * styles, each in a 14 px and a 15 px size. Each property reads the LargeFonts setting on every
 * call and returns the matching instance, so a settings change takes effect at the next read
 * without rebuilding any font.
 */
using System;
using System.Drawing;
using FTM.Shared;

namespace FTM.UI.Common
{
    public static class PedigreeHoverInfoFontsFactory
    {
        /// <summary>
        /// Built on first use and then shared by every caller for the rest of the process, so
        /// callers must not dispose the returned Font. Sizes are given in pixels, not points.
        /// </summary>
        private static Lazy<Font> _regularFont = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 14F, GraphicsUnit.Pixel); });

        private static Lazy<Font> _regularFontLarge = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 15F, GraphicsUnit.Pixel); });

        private static Lazy<Font> _boldFont = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 14F, FontStyle.Bold, GraphicsUnit.Pixel); });

        private static Lazy<Font> _boldFontLarge = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 15F, FontStyle.Bold, GraphicsUnit.Pixel); });

        /// <summary>
        /// Combines both style flags in one font; the 15 px twin below differs only in size.
        /// </summary>
        private static Lazy<Font> _underlineBoldFont = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 14F, FontStyle.Underline | FontStyle.Bold, GraphicsUnit.Pixel); });
        
        private static Lazy<Font> _underlineBoldFontLarge = new Lazy<Font>(() => { return new Font(GlobalStrings.Font_SegoeUI, 15F, FontStyle.Underline | FontStyle.Bold, GraphicsUnit.Pixel); });

        public static Font RegularFont
        {
            get
            {
                // False selects the 14 px fonts and true the 15 px ones; every property here makes
                // the same test.
                if (!Settings.Default.LargeFonts)
                {
                    return _regularFont.Value;
                }
                else
                {
                    return _regularFontLarge.Value;
                }
            }
        }

        public static Font BoldFont
        {
            get
            {
                if (!Settings.Default.LargeFonts)
                {
                    return _boldFont.Value;
                }
                else
                {
                    return _boldFontLarge.Value;
                }
            }
        }

        public static Font UnderlineBoldFont
        {
            get
            {
                if (!Settings.Default.LargeFonts)
                {
                    return _underlineBoldFont.Value;
                }
                else
                {
                    return _underlineBoldFontLarge.Value;
                }
            }
        }
    }
}
