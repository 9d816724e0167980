using System.Drawing;
using System.Drawing.Drawing2D;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Drawing
{
	/// <summary>
	/// What a drawer of one media item (a list cell, a drag image) draws with: the item's bounds,
	/// font and media, and the card's border and fill.
	/// </summary>
	internal abstract class ItemDrawer
	{
		protected static readonly Color DefaultShadowColor = Color.FromArgb(128, Color.Black);

		internal Rectangle Bounds { get; set; }

		internal Font Font { get; set; }

		internal IMedia Media { get; set; }

		internal int MediaSize { get; set; }

		protected float BorderWidth { get; set; } = 1f;

		protected float CornerRadius { get; set; } = 4f;

		protected Color BorderColor { get; set; } = Color.Gray;

		protected Color GradientEnd { get; set; } = Color.White;

		protected LinearGradientMode GradientMode { get; set; } = LinearGradientMode.Vertical;

		/// <summary>
		/// Loads the media's thumbnail when it has none yet.
		/// </summary>
		protected void CheckMedia()
		{
			if (Media != null && Media.Thumbnail == null)
				Media.Thumbnail = FTM.Shared.Controls.ImageProcessing.ImageUtils.CreateThumbnail(Media.Filename);
		}
	}
}
