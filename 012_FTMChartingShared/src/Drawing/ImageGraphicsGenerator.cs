using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for ImageGraphicsGenerator.
	/// </summary>
	public class ImageGraphicsGenerator : IGraphicsGenerator
	{
		#region Nested Types
		/// <summary>
		/// Not owned here; it is shared with every Graphics created from it.
		/// </summary>
		protected Image image;

		public  ImageGraphicsGenerator( System.Drawing.Image image )
		{
			this.image = image;
		}
		#endregion

		#region Public Types
		public System.Drawing.Image Image
		{
			get{ return image; }
		}

		/// <summary>
		/// Create the graphics without setting any of the
		/// parameters.
		/// </summary>
		/// <returns></returns>
		public virtual Graphics CreateGraphics()
		{
			// Each call returns a new Graphics that the caller must dispose. Images with an
			// indexed pixel format throw here.
			return Graphics.FromImage( image );
		}

		/// <summary>
		/// Create the scratchpad and setup the standard parameters.
		/// </summary>
		/// <returns></returns>
		public virtual Graphics CreateAndSetupGraphics()
		{
			System.Drawing.Graphics graphics = CreateGraphics();
			// Inches are the standard drawing unit for created surfaces.
			graphics.PageUnit = System.Drawing.GraphicsUnit.Inch;
			return graphics;
		}
		#endregion
	}
}
