/*
 * Draws a media item in its normal state: the base ItemDrawer paints first, then the image and
 * then the text are drawn over it, in that order.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.Drawing
{
	internal class DefaultItemDrawer : ItemDrawer
	{
		#region Package level constructor
		internal DefaultItemDrawer() : base()
		{
		}
		#endregion

		#region Internal method
		internal override void DrawItem(Graphics graphics)
		{
			base.DrawItem(graphics);

			DrawImage(graphics);
			DrawText(graphics);
		}
		#endregion
	}
}
