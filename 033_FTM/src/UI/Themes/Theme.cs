using System.Windows;
using System.Windows.Media;
using FTM.Shared;

namespace FTM.UI.Themes
{
    /// <summary>
    /// The colour themes of the WPF views hosted in WinForms screens. A theme's number is the
    /// program's colour-scheme setting; ApplyTheme puts its brushes into a view's resources, where
    /// the view's xaml reads them by key.
    /// </summary>
    public static class Theme
    {
        public enum ThemeId
        {
            Fenbera,
            Windows,
            FamilyTreeMagazineClassic
        }

        public static void ApplyTheme(ResourceDictionary resources, ThemeId theme)
        {
            // The classic theme keeps the system's window colours; the others take the program's
            // colour settings.
            System.Drawing.Color back = theme == ThemeId.FamilyTreeMagazineClassic ? System.Drawing.SystemColors.Window : Settings.Default.WindowColor;
            System.Drawing.Color text = theme == ThemeId.FamilyTreeMagazineClassic ? System.Drawing.SystemColors.WindowText : Settings.Default.WindowTextColor;
            resources["WindowBackgroundBrush"] = Brush(back);
            resources["WindowTextBrush"] = Brush(text);
        }

        private static SolidColorBrush Brush(System.Drawing.Color color)
        {
            return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }
    }
}
