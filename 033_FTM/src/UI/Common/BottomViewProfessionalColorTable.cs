/*
 * Supplies the colours a ToolStripProfessionalRenderer uses to paint toolbar backgrounds, buttons
 * in their hover, checked and pressed looks, check backgrounds, selected menu items, the image
 * margin and separators. Every colour except the three border colours is read from
 * Shared.Settings.Default each time the renderer asks for it. Changing those settings therefore
 * changes the next paint without building a new table. The three border colours are fixed: black
 * for hovered and checked buttons, transparent for pressed ones.
 */
using System.Windows.Forms;
using System.Drawing;
namespace FTM.UI.Common
{
    public class BottomViewProfessionalColorTable : ProfessionalColorTable
    {
        //-----------------------------------------------------------
        // Main Toolbar Colors
        //-----------------------------------------------------------
        public override Color ToolStripGradientBegin
        {
            // Begin and middle both use ControlColor, so the toolbar background stays flat and
            // shades only toward ButtonShadowColor at its end.
            get
            {
                return Shared.Settings.Default.ControlColor;
            }
        }
        public override Color ToolStripGradientMiddle
        {
            get
            {
                return Shared.Settings.Default.ControlColor;
            }
        }
        public override Color ToolStripGradientEnd
        {
            get
            {
                // End of the toolbar gradient; this is the only place the shadow colour enters the
                // table.
                return Shared.Settings.Default.ButtonShadowColor;
            }
        }


        //-----------------------------------------------------------
        // Unpressed button colors
        //-----------------------------------------------------------
        // Selected (WPF Hover) Color
        public override Color ButtonSelectedHighlight
        {
            get
            {
                // The hover highlight uses the same darker light-orange as the middle and end of
                // the hover gradient below, so highlight and fill blend together.
                return Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }
        public override Color ButtonSelectedGradientBegin
        {
            get
            {
                // The hover gradient runs from ButtonOrangeLightLight at the start to
                // ButtonOrangeLightDark for middle and end.
                return Shared.Settings.Default.ButtonOrangeLightLight;
            }
        }
        public override Color ButtonSelectedGradientMiddle
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }
        public override Color ButtonSelectedGradientEnd
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }
        public override Color ButtonSelectedBorder
        {
            get
            {
                // Fixed black outline around a hovered button; unlike the fills, it does not
                // follow the settings.
                return Color.Black;
            }
        }


        //-----------------------------------------------------------
        // Pressed button colors
        //-----------------------------------------------------------
        public override Color ButtonCheckedGradientBegin
        {
            get
            {
                // The checked gradient runs from ButtonOrangeDarkLight to ButtonOrangeDarkDark,
                // darker than the hover gradient so a checked button stands out.
                return Shared.Settings.Default.ButtonOrangeDarkLight;
            }
        }
        public override Color ButtonCheckedGradientMiddle
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }
        public override Color ButtonCheckedGradientEnd
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }
        public override Color ButtonCheckedHighlightBorder
        {
            get
            {
                // A checked button that is also highlighted keeps the same fixed black outline as
                // a hovered one.
                return Color.Black;
            }
        }
        public override Color ButtonCheckedHighlight
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        //-----------------------------------------------------------
        // Mouse Over button colors
        //-----------------------------------------------------------
        public override Color ButtonPressedGradientBegin
        {
            get
            {
                // The pressed gradient uses exactly the checked colours, so a pressed button and a
                // checked button are painted the same.
                return Shared.Settings.Default.ButtonOrangeDarkLight;
            }
        }
        public override Color ButtonPressedGradientMiddle
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }
        public override Color ButtonPressedGradientEnd
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }
        public override Color ButtonPressedHighlight
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }
        public override Color ButtonPressedBorder
        {
            get
            {
                // A transparent border leaves pressed buttons without a visible outline, unlike
                // the black borders of hovered and checked buttons.
                return Color.Transparent;
            }
        }

        //-----------------------------------------------------------
        // Pressed in a unpressed button colors
        //-----------------------------------------------------------
        public override Color CheckSelectedBackground
        {
            get
            {
                // Check backgrounds reuse the hover orange; only the pressed check background
                // below switches to the darkest orange.
                return Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }
        public override Color CheckBackground
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeLightDark;
            }
        }
        public override Color CheckPressedBackground
        {
            get
            {
                return Shared.Settings.Default.ButtonOrangeDarkDark;
            }
        }

        //-----------------------------------------------------------
        // Menu colors
        //-----------------------------------------------------------
        public override Color MenuItemSelected
        {
            get
            {
                // A selected menu item takes the colour that starts the checked and pressed
                // gradients.
                return Shared.Settings.Default.ButtonOrangeDarkLight;
            }
        }

        public override Color ImageMarginGradientBegin
        {
            get
            {
                // The image margin shades from ControlLightColor through ControlColor to
                // ControlDarkColor.
                return Shared.Settings.Default.ControlLightColor;
            }
        }
        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return Shared.Settings.Default.ControlColor;
            }
        }
        public override Color ImageMarginGradientEnd
        {
            get
            {
                return Shared.Settings.Default.ControlDarkColor;
            }
        }

        public override Color SeparatorLight
        {
            get
            {
                // The light half of a separator blends with the ControlColor toolbar background;
                // SeparatorDark below supplies the contrasting half.
                return Shared.Settings.Default.ControlColor;
            }
        }

        public override Color SeparatorDark
        {
            get
            {
                return Shared.Settings.Default.ControlDarkColor;
            }
        }
    }
}
