/*
 * Button subclass that exposes a stretch mode and three BitmapSource properties, named for normal,
 * over and pressed states, as dependency properties. The static constructor registers all four and
 * points the default style key at ImageButton. The code never reads the bitmaps itself, so which
 * image appears, and when, is left entirely to the style's template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public class ImageButton : Button
    {
        static ImageButton()
        {
            // BitmapStretch defaults to Stretch.None, so a bitmap shows at its natural size unless
            // a stretch is set; the three bitmap properties default to null.
            BitmapStretchProperty = DependencyProperty.Register("BitmapStretch", typeof(Stretch), typeof(ImageButton), new PropertyMetadata(Stretch.None));
            BitmapNormalProperty = DependencyProperty.Register("BitmapNormal", typeof(BitmapSource), typeof(ImageButton));
            BitmapOverProperty = DependencyProperty.Register("BitmapOver", typeof(BitmapSource), typeof(ImageButton));
            BitmapPressedProperty = DependencyProperty.Register("BitmapPressed", typeof(BitmapSource), typeof(ImageButton));
            // Without this override the control would take Button's default style and never pick
            // up an ImageButton template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
        }

        public Stretch BitmapStretch
        {
            get
            {
                return (Stretch)GetValue(BitmapStretchProperty);
            }
            set
            {
                SetValue(BitmapStretchProperty, value);
            }
        }

        public BitmapSource BitmapNormal
        {
            get { return (BitmapSource)GetValue(BitmapNormalProperty); }
            set { SetValue(BitmapNormalProperty, value); }
        }

        public BitmapSource BitmapOver
        {
            get { return (BitmapSource)GetValue(BitmapOverProperty); }
            set { SetValue(BitmapOverProperty, value); }
        }

        public BitmapSource BitmapPressed
        {
            get { return (BitmapSource)GetValue(BitmapPressedProperty); }
            set { SetValue(BitmapPressedProperty, value); }
        }

        /// <summary>
        /// These readonly fields get their values in the static constructor, which runs before any
        /// instance or property accessor can use them.
        /// </summary>
        public static readonly DependencyProperty BitmapStretchProperty;
        public static readonly DependencyProperty BitmapNormalProperty;

        public static readonly DependencyProperty BitmapOverProperty;
        public static readonly DependencyProperty BitmapPressedProperty;
    }
}
