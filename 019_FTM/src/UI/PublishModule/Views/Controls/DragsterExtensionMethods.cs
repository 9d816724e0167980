/*
 * Widens, pads and measures drag lines and rectangles in place, where a line is a two-element
 * Point array with index 0 as the low end and index 1 as the high end along one axis. Coords picks
 * the axis, and the Point array elements are changed in place, so the caller's array holds the new
 * ends.
 */
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using System;
using System.Drawing;
using Wfx=System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.Controls
{
	public static class DragsterExtensionMethods
	{
		/// <summary>
		/// Stretches the line along dir only when target shares the line's fixed coordinate; e.g.
		/// dir Y, line (5,10)-(5,20), target (5,4) gives line[0].Y = 4, while target (6,4) leaves
		/// the line unchanged.
		/// </summary>
		public static void HandleEdges(this Point[] line, Point target, Coords dir)
		{
			if (dir == Coords.Y)
			{
				if (target.X == line[0].X)
				{
					if (target.Y < line[0].Y)
						line[0].Y = target.Y;
					if (target.Y > line[1].Y)
						line[1].Y = target.Y;
				}
			}
			else
			{
				if (target.Y == line[0].Y)
				{
					if (target.X < line[0].X)
						line[0].X = target.X;
					if (target.X > line[1].X)
						line[1].X = target.X;
				}
			}
		}
		/// <summary>
		/// Unlike the point overload, there is no alignment check: the span always grows to cover
		/// the rectangle's edges on the chosen axis.
		/// </summary>
		public static void HandleEdges(this Point[] line, Rectangle drag, Coords dir)
		{
			if (dir == Coords.X)
			{
				if (drag.Left < line[0].X)
					line[0].X = drag.Left;
				if (drag.Right > line[1].X)
					line[1].X = drag.Right;
			}
			else
			{
				if (drag.Top < line[0].Y)
					line[0].Y = drag.Top;
				if (drag.Bottom > line[1].Y)
					line[1].Y = drag.Bottom;
			}
		}
		/// <summary>
		/// Moves both ends outward by shift; e.g. X span 10..20 with shift 3 becomes 7..23, and a
		/// negative shift pulls the ends inward.
		/// </summary>
		public static void AddOuterShift(this Point[] line, int shift, Coords dir)
		{
			if (dir == Coords.X)
			{
				line[0].X -= shift;
				line[1].X += shift;
			}
			else
			{
				line[0].Y -= shift;
				line[1].Y += shift;
			}
		}
		public static int AbsDiff(this int a, int b)
		{
			return Math.Abs(a - b);
		}
		public static int CenterX(this Rectangle rect)
		{
			// Integer division rounds down for odd sizes: X 0, Width 5 gives 2.
			return rect.X + (rect.Width / 2);
		}
		public static int CenterY(this Rectangle rect)
		{
			return rect.Y + (rect.Height / 2);
		}
		public static bool HasDelta(this Point p)
		{
			// True when either component is non-zero, e.g. (0,-1).
			return (Math.Abs(p.X) > 0 || Math.Abs(p.Y) > 0);
		}
	}
}
