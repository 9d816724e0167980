/*
 * Wraps an image as a graphics source whose Graphics draws in inches, and can create a 1x1 scratch
 * bitmap that it then owns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for GraphViewImage.
	/// </summary>
	public class GraphViewImage : ImageGraphicsGenerator, IDisposable
	{
		/// <summary>
		/// Only set by GenerateGraphViewImage; Dispose frees the image only when this is true, so
		/// images passed in by a caller stay with the caller.
		/// </summary>
		bool ownsImage;

		public GraphViewImage(System.Drawing.Image image)
			: base(image)
		{
		}

		public override Graphics CreateAndSetupGraphics()
		{
			System.Drawing.Graphics graphics = base.CreateGraphics();
			graphics.PageUnit = System.Drawing.GraphicsUnit.Inch;
			return graphics;
		}

		static public GraphViewImage GenerateGraphViewImage()
		{
			return new GraphViewImage( new Bitmap( 1, 1, System.Drawing.Imaging.PixelFormat.Format32bppRgb ) ){ ownsImage = true };
		}

		public void Dispose()
		{
			if( ownsImage )
			{
				image.Dispose();
				image = null;
			}
		}
	}
}
