/*
 * A Button subtype that holds a stretch mode and three bitmaps, BitmapNormal, BitmapOver and
 * BitmapPressed, as dependency properties a control template can bind to. The static constructor
 * registers all four properties before any instance exists. It also redirects the default style
 * key, so the button's look comes from a theme style keyed by ImageButton.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	public class ImageButton : Button
	{
		public static readonly DependencyProperty BitmapStretchProperty;
		public static readonly DependencyProperty BitmapNormalProperty;
		public static readonly DependencyProperty BitmapOverProperty;
		public static readonly DependencyProperty BitmapPressedProperty;

		static ImageButton()
		{
			// BitmapStretch defaults to Stretch.None, so an image keeps its native size unless a
			// stretch is set; the three bitmap properties get no metadata and default to null.
			ImageButton.BitmapStretchProperty = DependencyProperty.Register("BitmapStretch", typeof(Stretch), typeof(ImageButton), new PropertyMetadata(Stretch.None));
			ImageButton.BitmapNormalProperty = DependencyProperty.Register("BitmapNormal", typeof(BitmapSource), typeof(ImageButton));
			ImageButton.BitmapOverProperty = DependencyProperty.Register("BitmapOver", typeof(BitmapSource), typeof(ImageButton));
			ImageButton.BitmapPressedProperty = DependencyProperty.Register("BitmapPressed", typeof(BitmapSource), typeof(ImageButton));
			// Without this override the control would pick up the plain Button style, and no
			// template would show the bitmaps unless a style were assigned explicitly.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
		}

		public Stretch BitmapStretch
		{
			get
			{
				return (Stretch)this.GetValue(ImageButton.BitmapStretchProperty);
			}
			set
			{
				this.SetValue(ImageButton.BitmapStretchProperty, value);
			}
		}

		public BitmapSource BitmapNormal
		{
			get
			{
				return (BitmapSource)this.GetValue(ImageButton.BitmapNormalProperty);
			}
			set
			{
				this.SetValue(ImageButton.BitmapNormalProperty, value);
			}
		}

		public BitmapSource BitmapOver
		{
			get
			{
				return (BitmapSource)this.GetValue(ImageButton.BitmapOverProperty);
			}
			set
			{
				this.SetValue(ImageButton.BitmapOverProperty, value);
			}
		}

		public BitmapSource BitmapPressed
		{
			get
			{
				return (BitmapSource)this.GetValue(ImageButton.BitmapPressedProperty);
			}
			set
			{
				this.SetValue(ImageButton.BitmapPressedProperty, value);
			}
		}
	}
}
