using System;
using System.Windows.Markup;
using System.Windows.Media;
using FTM.UI.Extensions;

namespace FTM.UI.MarkupExtensions
{
    [MarkupExtensionReturnType(typeof(Color))]
    public class DynamicColorExtension : MarkupExtension
    {

        #region Constructors

        public DynamicColorExtension() { }
        public DynamicColorExtension(Color baseColor) 
        {
            BaseColor = baseColor;
        }


        /// <summary>
        /// Gets or Sets the Base color that the colors will be dynamic-lized
        /// </summary>
        public Color BaseColor { get; set; }
        /// <summary>
        /// Gets or Sets The Value of the Brightness to be Contol the color intensity
        /// </summary>
        public float Brightness { get; set; }
        /// <summary>
        /// Gets or Sets The Value of the change in Brightness the Lighter the Color should be.
        /// </summary>
        public float LightenFactor { get; set; }
        /// <summary>
        /// Gets or Sets The Value of the change in Brightness the Darker the Color should be.
        /// </summary>
        public float DarkenFactor { get; set; }

        #endregion

        #region MarkupExtension Methods

        /// <summary>
        /// Each adjustment starts again from BaseColor, so only the last nonzero setting counts, in
        /// the order Brightness, DarkenFactor, LightenFactor. Zero means unset. Example:
        /// DarkenFactor 2 turns (200,100,50) into (100,50,25).
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            var returnColor = BaseColor;

            if (Brightness != 0)
                returnColor = BaseColor.ChangeBrightness(Brightness);

            if (DarkenFactor != 0)
                returnColor = BaseColor.DecreaseBrightness(DarkenFactor);

            if (LightenFactor != 0)
                returnColor = BaseColor.IncreaseBrightness(LightenFactor);


            return returnColor;
        }
        #endregion
    }
}
