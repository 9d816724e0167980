using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    // Holds the single list of installed font names.
    public static class FontBoss
    {
        private static string[] _fontNames;

        /// <summary>
        /// Runs once, on first use of FontBoss, so the list reflects the fonts installed at that
        /// moment.
        /// </summary>
        static FontBoss()
        {
            InstalledFontCollection installedFontCollection = new InstalledFontCollection();
            // Get the array of FontFamily objects.
            System.Drawing.FontFamily[] fontFamilies = installedFontCollection.Families;
            List<string> names = new List<string>();

            // Keep the name of each FontFamily that has a regular style.
            foreach (System.Drawing.FontFamily font in fontFamilies)
            {
                // Families without a regular style are left out of the list.
                if (font.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                {
                    names.Add(font.Name);
                }
            }

            _fontNames = names.ToArray();
        }

        public static string[] FontNames
        {
            // Every caller gets the same array instance.
            get { return _fontNames; }
        }
    }
}
