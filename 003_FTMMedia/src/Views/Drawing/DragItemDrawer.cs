/*
 * Renders a media item as an off-screen bitmap to use as the drag image, either plain or with a
 * soft drop shadow. Both methods work the same way. They size a transparent bitmap from
 * Bounds.Width, build a rounded-rectangle path, fill it with the inherited gradient settings and
 * outline it with the border pen. They then call CheckMedia before drawing the scaled
 * Media.Thumbnail inside a margin. The shadow variant grows the canvas, paints the path once as a
 * faded shadow, and then moves the path up and left to paint the item itself over it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Media.Views.DragDrop;

namespace FTM.Media.Views.Drawing
{
	internal class DragItemDrawer : ItemDrawer
	{
		#region Private constants
		/// <summary>
		/// Margin in pixels between the rounded border and the thumbnail on each side.
		/// </summary>
		private const int ImageOffset = 4;
		#endregion

		#region Internal properties
		/// <summary>
		/// Distance in pixels between the item and its shadow. It is truncated to int when the
		/// canvas is sized, but used as a float when the path is moved.
		/// </summary>
		internal float ShadowOffset
		{
			get;
			set;
		}

		internal Color ShadowColor
		{
			get;
			set;
		}
		#endregion

		#region Package level constructor
		internal DragItemDrawer() : base()
		{
			ShadowColor = DefaultShadowColor;
			// Defaults used until a caller sets other values.
			ShadowOffset = 5f;
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Builds the drag image without a shadow and returns a bitmap that the caller owns and
		/// must dispose.
		/// </summary>
		internal Bitmap CreateItem()
		{
			// The canvas is square: Bounds.Width sets both sides, so Bounds.Height is ignored.
			Rectangle rectangle = new Rectangle(0, 0, Bounds.Width, Bounds.Width);

			// Create new image
			Bitmap bitmap = DragImageHelper.CreateTransparentBitmap(rectangle.Width, rectangle.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				// Antialiasing
				graphics.SmoothingMode = SmoothingMode.AntiAlias;

				// Create border path
				using (GraphicsPath borderPath = new GraphicsPath())
				{
					// Get bounds
					float left = rectangle.Left;
					float top = rectangle.Top;
					// Pulls the right and bottom edges in by the pen width so the outline stays on
					// the canvas; with Bounds.Width 100 and BorderWidth 1, right and bottom are
					// 99.
					float right = rectangle.Right - BorderWidth;
					float bottom = rectangle.Bottom - BorderWidth;
					float radius = CornerRadius;
					// Keeps each corner arc at least 2 pixels across, so a zero or negative
					// CornerRadius still gives a valid arc size.
					if (radius < 1.0f)
					{
						radius = 1.0f;
					}

					// Draw border, round corners 
					borderPath.AddLine(left + radius, top, left + right - radius * 2, top);
					borderPath.AddArc(left + right - radius * 2, top, radius * 2, radius * 2, 270, 90);
					borderPath.AddLine(left + right, top + radius, left + right, top + bottom - radius * 2);
					borderPath.AddArc(left + right - radius * 2, top + bottom - radius * 2, radius * 2, radius * 2, 0, 90);
					borderPath.AddLine(left + right - radius * 2, top + bottom, left + radius, top + bottom);
					borderPath.AddArc(left, top + bottom - radius * 2, radius * 2, radius * 2, 90, 90);
					borderPath.AddLine(left, top + bottom - radius * 2, left, top + radius);
					borderPath.AddArc(left, top, radius * 2, radius * 2, 180, 90);

					// Fill image
					using (LinearGradientBrush imageBrush = new LinearGradientBrush(rectangle, GradientEnd, GradientEnd, GradientMode))
					{
						graphics.FillPath(imageBrush, borderPath);
					}

					// Draw border
					using (Pen borderPen = new Pen(BorderColor, BorderWidth))
					{
						graphics.DrawPath(borderPen, borderPath);
					}
				}

				// Shrinks the rectangle by ImageOffset on every side, so a 100x100 canvas gives a
				// 92x92 image area at (4,4).
				rectangle.Inflate(-ImageOffset, -ImageOffset);

				// Check lazy load
				CheckMedia();

				// Draw image
				Image image = Media.Thumbnail;
				GraphicsUnit unit = GraphicsUnit.Pixel;
				// With the unit set to Pixel, GetBounds returns the whole source image in pixels,
				// so the full thumbnail is drawn.
				RectangleF source = image.GetBounds(ref unit);
				Rectangle target = ImageUtils.GetScaledRectangle(image, rectangle);
				using (ImageAttributes imageAttributes = new ImageAttributes())
				{
					// TileFlipXY mirrors the image at its edges during scaling, so pixels sampled
					// just outside the source don't blend a faint border into the result.
					imageAttributes.SetWrapMode(WrapMode.TileFlipXY);
					graphics.DrawImage(image, target, source.X, source.Y, source.Width, source.Height, unit, imageAttributes);
				}
			}

			return bitmap;
		}

		/// <summary>
		/// Builds the drag image with a shadow. The canvas is wider by two offsets and taller by
		/// one; with Bounds.Width 100 and ShadowOffset 5 it is 110x105, and the path spans from
		/// (5,5).
		/// </summary>
		internal Bitmap CreateItemWithShadow()
		{
			int shadowOffsetInt = (int)ShadowOffset;
			Rectangle rectangle = new Rectangle(0, 0, Bounds.Width + (shadowOffsetInt * 2), Bounds.Width + shadowOffsetInt);

			// Create new image
			Bitmap bitmap = DragImageHelper.CreateTransparentBitmap(rectangle.Width, rectangle.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				// Antialiasing
				graphics.SmoothingMode = SmoothingMode.AntiAlias;

				// Create shadow path
				using (GraphicsPath shadowPath = new GraphicsPath())
				{
					// Get bounds
					float left = rectangle.Left + shadowOffsetInt;
					float top = rectangle.Top + shadowOffsetInt;
					float right = rectangle.Right - BorderWidth - shadowOffsetInt;
					float bottom = rectangle.Bottom - BorderWidth - shadowOffsetInt;
					float radius = CornerRadius;
					if (radius < 1.0f)
					{
						radius = 1.0f;
					}

					// Draw shadow border, round corners 
					shadowPath.AddLine(left + radius, top, left + right - radius * 2, top);
					shadowPath.AddArc(left + right - radius * 2, top, radius * 2, radius * 2, 270, 90);
					shadowPath.AddLine(left + right, top + radius, left + right, top + bottom - radius * 2);
					shadowPath.AddArc(left + right - radius * 2, top + bottom - radius * 2, radius * 2, radius * 2, 0, 90);
					shadowPath.AddLine(left + right - radius * 2, top + bottom, left + radius, top + bottom);
					shadowPath.AddArc(left, top + bottom - radius * 2, radius * 2, radius * 2, 90, 90);
					shadowPath.AddLine(left, top + bottom - radius * 2, left, top + radius);
					shadowPath.AddArc(left, top, radius * 2, radius * 2, 180, 90);

					// Add stylish shadow
					using (PathGradientBrush shadowBrush = new PathGradientBrush(shadowPath))
					{
						// With a PathGradientBrush, position 0 is the path edge and 1 is its
						// centre. The shadow fades from transparent at the rim to full ShadowColor
						// over the outer tenth, then stays solid.
						ColorBlend colorBlend = new ColorBlend(3);
						colorBlend.Colors = new Color[] { Color.Transparent, ShadowColor, ShadowColor };
						colorBlend.Positions = new float[3] { 0f, 0.1f, 1f };
						shadowBrush.WrapMode = WrapMode.Clamp;
						shadowBrush.InterpolationColors = colorBlend;

						graphics.FillPath(shadowBrush, shadowPath);
					}

					// Create border path
					float translation = 0f - ShadowOffset;
					Matrix translateMatrix = new Matrix();
					translateMatrix.Translate(translation, translation);
					shadowPath.Transform(translateMatrix);
					// Covers the shadow under the moved path with opaque white before the gradient
					// fill and border are drawn on it.
					graphics.FillPath(Brushes.White, shadowPath);

					// Fill image
					using (LinearGradientBrush imageBrush = new LinearGradientBrush(rectangle, GradientEnd, GradientEnd, GradientMode))
					{
						graphics.FillPath(imageBrush, shadowPath);
					}

					// Draw border
					using (Pen borderPen = new Pen(BorderColor, BorderWidth))
					{
						graphics.DrawPath(borderPen, shadowPath);
					}
				}

				// The image inset adds the shadow offset to the normal margin: with offset 5 the
				// margin is 9, so a 110x105 canvas gives a 92x87 image area at (9,9).
				int imageOffsetInt = ImageOffset + shadowOffsetInt;
				rectangle.Inflate(-imageOffsetInt, -imageOffsetInt);

				// Check lazy load
				CheckMedia();

				// Draw image
				Image image = Media.Thumbnail;
				GraphicsUnit unit = GraphicsUnit.Pixel;
				RectangleF source = image.GetBounds(ref unit);
				Rectangle target = ImageUtils.GetScaledRectangle(image, rectangle);
				// Shifts the thumbnail 2 pixels up and left, in the same direction the item path
				// was moved.
				target.X -= 2;
				target.Y -= 2;

				using (ImageAttributes imageAttributes = new ImageAttributes())
				{
					imageAttributes.SetWrapMode(WrapMode.TileFlipXY);
					graphics.DrawImage(image, target, source.X, source.Y, source.Width, source.Height, unit, imageAttributes);
				}
			}

			return bitmap;
		}
		#endregion
	}
}
