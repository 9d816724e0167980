using System;
using System.Windows.Media;
using System.Windows.Markup;

namespace FTM.UI.MarkupExtensions
{
    /// <summary>
    /// Summary of the center will be the dominant color
    /// </summary>
    [MarkupExtensionReturnType(typeof(Color))]
    public class ConditionalColorExtension : MarkupExtension
    {
        #region Constructors

        public ConditionalColorExtension() { }

        public ConditionalColorExtension(Color baseColor)
        {
            BaseColor = baseColor;
        }


        /// <summary>
        /// Gets or Sets the Base color that the colors will be dynamic-lized
        /// </summary>
        public Color BaseColor { get; set; }
        /// <summary>
        /// Gets or Sets the color that will be return as the Red Dominant Color 
        /// </summary>
        public Color RedDominantColor { get; set; }
        /// <summary>
        /// Gets or Sets the color that will be return as the Green Dominant Color 
        /// </summary>
        public Color GreenDominantColor { get; set; }
        /// <summary>
        /// Gets or Sets the color that will be return as the Blue Dominant Color 
        /// </summary>
        public Color BlueDominantColor { get; set; }

        #endregion

        #region MarkupExtension Methods

        /// <summary>
        /// Picks one of three colors by the base color's largest channel. Red must be strictly
        /// greater than both others, and green strictly greater than blue. Example: (200,200,10)
        /// gives GreenDominantColor, and any gray gives BlueDominantColor.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var R = BaseColor.R;
            var G = BaseColor.G;
            var B = BaseColor.B;

            return R > G && R > B ? RedDominantColor //Red Dominat
                : G > B ? GreenDominantColor //Green Dominant
                    : BlueDominantColor;

        }
        #endregion

    }
}
