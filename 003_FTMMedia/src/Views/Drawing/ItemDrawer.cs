using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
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
		/// Draws the item's card: its bounds filled and bordered.
		/// </summary>
		internal virtual void DrawItem(Graphics graphics)
		{
			RectangleF card = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width - BorderWidth, Bounds.Height - BorderWidth);
			if (card.Width <= 0 || card.Height <= 0)
				return;
			using (LinearGradientBrush brush = new LinearGradientBrush(card, Color.White, GradientEnd, GradientMode))
				graphics.FillRectangle(brush, card);
			using (Pen pen = new Pen(BorderColor, BorderWidth))
				graphics.DrawRectangle(pen, card.X, card.Y, card.Width, card.Height);
		}

		/// <summary>
		/// Draws the media's thumbnail, scaled into the square at the top of the bounds.
		/// </summary>
		protected void DrawImage(Graphics graphics)
		{
			CheckMedia();
			Image image = Media?.Thumbnail;
			if (image == null)
				return;
			Rectangle square = new Rectangle(Bounds.X, Bounds.Y, Bounds.Width, System.Math.Min(Bounds.Width, Bounds.Height));
			square.Inflate(-4, -4);
			graphics.DrawImage(image, FTM.Shared.Controls.ImageProcessing.ImageUtils.GetScaledRectangle(image, square));
		}

		/// <summary>
		/// Draws the media's caption under the thumbnail, cut with an ellipsis when too long.
		/// </summary>
		protected void DrawText(Graphics graphics)
		{
			if (Media == null || Font == null || Bounds.Height <= Bounds.Width)
				return;
			Rectangle text = new Rectangle(Bounds.X, Bounds.Y + Bounds.Width, Bounds.Width, Bounds.Height - Bounds.Width);
			TextRenderer.DrawText(graphics, Media.Caption, Font, text, Color.Black,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
		}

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
