using System.Drawing;
using System.Drawing.Imaging;

namespace FTM.Media.Views.DragDrop
{
	/// <summary>
	/// Bitmaps for drag images.
	/// </summary>
	internal static class DragImageHelper
	{
		/// <summary>
		/// A 32-bit bitmap of the size, every pixel transparent.
		/// </summary>
		internal static Bitmap CreateTransparentBitmap(int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			using (Graphics graphics = Graphics.FromImage(bitmap))
				graphics.Clear(Color.Transparent);
			return bitmap;
		}
	}
}
