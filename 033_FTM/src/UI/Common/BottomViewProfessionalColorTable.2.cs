/*
 * Supplies the colours that a ToolStripProfessionalRenderer uses to paint strips, buttons, check
 * marks, menu items, image margins and separators. Each getter reads its colour from
 * FTM.Shared.Settings.Default on every access and keeps no copy, so the palette always follows the
 * current settings values. A few border slots are the exception and return fixed system colours.
 * Hovered items take the light orange pair of settings, checked and pressed items the dark orange
 * pair, and the strip, margins and separators take the control greys.
 */
using System.Windows.Forms;

namespace FTM.UI.Common
{
    public class BottomViewProfessionalColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Begin and Middle both use ControlColor and only End uses ButtonShadowColor, so the strip
        /// background stays flat before it shades toward the shadow colour.
        /// </summary>
        public override System.Drawing.Color ToolStripGradientBegin
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlColor;
            }
        }

        public override System.Drawing.Color ToolStripGradientMiddle
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlColor;
            }
        }

        public override System.Drawing.Color ToolStripGradientEnd
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonShadowColor;
            }
        }

        /// <summary>
        /// Hovered (selected) buttons use the light orange pair. The gradient starts at
        /// ButtonOrangeLightLight, and its middle, end and highlight all use ButtonOrangeLightDark.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedHighlight
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }

        public override System.Drawing.Color ButtonSelectedGradientBegin
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeLightLight;
            }
        }

        public override System.Drawing.Color ButtonSelectedGradientMiddle
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }

        public override System.Drawing.Color ButtonSelectedGradientEnd
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }

        /// <summary>
        /// Borders of hovered and checked buttons are fixed black and are not read from settings,
        /// so they stay the same whatever palette is set.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedBorder
        {
            get
            {
                return System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Checked and pressed buttons share the dark orange pair. ButtonOrangeDarkLight starts
        /// each gradient and ButtonOrangeDarkDark fills the middle, the end and the highlight.
        /// </summary>
        public override System.Drawing.Color ButtonCheckedGradientBegin
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }
        }

        public override System.Drawing.Color ButtonCheckedGradientMiddle
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        public override System.Drawing.Color ButtonCheckedGradientEnd
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        public override System.Drawing.Color ButtonCheckedHighlightBorder
        {
            get
            {
                return System.Drawing.Color.Black;
            }
        }

        public override System.Drawing.Color ButtonCheckedHighlight
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        public override System.Drawing.Color ButtonPressedGradientBegin
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }
        }

        public override System.Drawing.Color ButtonPressedGradientMiddle
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        public override System.Drawing.Color ButtonPressedGradientEnd
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        public override System.Drawing.Color ButtonPressedHighlight
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        /// <summary>
        /// Pressed buttons get a transparent border, unlike the black border of hovered and checked
        /// buttons.
        /// </summary>
        public override System.Drawing.Color ButtonPressedBorder
        {
            get
            {
                return System.Drawing.Color.Transparent;
            }
        }

        /// <summary>
        /// Check-mark backgrounds reuse the button shades: ButtonOrangeLightDark when idle or
        /// hovered, and ButtonOrangeDarkDark when pressed.
        /// </summary>
        public override System.Drawing.Color CheckSelectedBackground
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }

        public override System.Drawing.Color CheckBackground
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }

        public override System.Drawing.Color CheckPressedBackground
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        /// <summary>
        /// A highlighted menu item uses the same colour that starts the checked and pressed button
        /// gradients.
        /// </summary>
        public override System.Drawing.Color MenuItemSelected
        {
            get
            {
                return FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }
        }

        /// <summary>
        /// The image margin gradient runs from ControlLightColor through ControlColor to
        /// ControlDarkColor.
        /// </summary>
        public override System.Drawing.Color ImageMarginGradientBegin
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlLightColor;
            }
        }

        public override System.Drawing.Color ImageMarginGradientMiddle
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlColor;
            }
        }

        public override System.Drawing.Color ImageMarginGradientEnd
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlDarkColor;
            }
        }

        /// <summary>
        /// Separators pair ControlColor for the light line with ControlDarkColor for the dark line.
        /// </summary>
        public override System.Drawing.Color SeparatorLight
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlColor;
            }
        }

        public override System.Drawing.Color SeparatorDark
        {
            get
            {
                return FTM.Shared.Settings.Default.ControlDarkColor;
            }
        }
    }
}
