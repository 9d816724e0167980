/*
 * Converts a System.Drawing color to a WPF color by copying alpha, red, green and blue.
 */
using System.Windows.Media;

namespace FTM.UI.Extra.Helpers
{
    internal static class ColorEx
    {
        public static Color ToMediaColor(this System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
