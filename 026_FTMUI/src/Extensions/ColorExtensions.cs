using System.Windows.Media;

namespace FTM.UI.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Changes the brightness of the current color.
        /// </summary>
        /// <param name="color">The color that's origin a change in brightness is wanted.</param>
        /// <param name="correctionFactor">
        /// Correction factor/percentage, usually between 0.0f - 1.0f (negative values darken the color whereas
        /// positive ones lighten it)</param>
        /// 
        /// <returns>
        /// New color with the correction factor applied to it
        /// </returns>
        public static Color ChangeBrightness(this Color color, float correctionFactor)
        {
            float red = color.R;
            float green = color.G;
            float blue = color.B;

            // A negative factor scales toward black: -0.25 turns 200 into 150. A positive factor
            // closes that share of the gap to 255: 0.5 turns 100 into 177. Alpha is kept, and the
            // byte casts truncate.
            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }

        /// <summary>
        /// Increases color brightness by increasing each of its components' value
        /// by <para> 1 / factor of the difference between the current value and Byte.MaximValue (255)</para>
        /// </summary>
        /// <param name="color">The color that's origin a change in brightness is wanted.</param>
        /// <param name="factor">The factor to increase the color by.</param>
        /// <returns></returns>
        public static Color IncreaseBrightness(this Color color, float factor)
        {
            float red = color.R;
            float green = color.G;
            float blue = color.B;

            // Adds 1/factor of the gap to 255: factor 2 turns 100 into 177, and factor 1 gives
            // white.
            red = (255 - red) / factor + red;
            green = (255 - green) / factor + green;
            blue = (255 - blue) / factor + blue;

            return Color.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }

        public static Color DecreaseBrightness(this Color color, float factor)
        {
            float red = color.R;
            float green = color.G;
            float blue = color.B;

            // Divides each channel by factor: 2 turns 200 into 100. Alpha is kept.
            red /= factor;
            green /= factor;
            blue /= factor;

            return Color.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }
    }
}
