/*
 * Extension helpers that grow two-point guide segments and do small integer geometry for snapping.
 * Each Point[] "line" is read as a segment whose element 0 is the low end and element 1 the high
 * end. The HandleEdges overloads push those ends outward to cover a point or a rectangle, and
 * AddOuterShift widens both ends by the same amount.
 */
using System;
using System.Drawing;
using Library;

namespace FTM.UI.PublishModule.Views.Controls
{
    public static class DragsterExtensionMethods
    {
        /// <summary>
        /// Stretches the segment along the axis that dir names, but only when target shares the
        /// segment's fixed coordinate, which is checked against line[0] alone. For example, line
        /// (10,5)-(10,9) with dir Y and target (10,2) ends with line[0].Y = 2. The array needs at
        /// least two elements.
        /// </summary>
        public static void HandleEdges(this Point[] line, Point target, Coords dir)
        {
            if (dir == Coords.Y)
            {
                if (target.X == line[0].X)
                {
                    if (target.Y < line[0].Y)
                    {
                        line[0].Y = target.Y;
                    }
                    if (target.Y > line[1].Y)
                    {
                        line[1].Y = target.Y;
                    }
                }
            }
            else
            {
                if (target.Y == line[0].Y)
                {
                    if (target.X < line[0].X)
                    {
                        line[0].X = target.X;
                    }
                    if (target.X > line[1].X)
                    {
                        line[1].X = target.X;
                    }
                }
            }

        }

        /// <summary>
        /// Widens the segment along dir so it spans the rectangle's extent on that axis. With dir
        /// X, a 30..60 line and a drag with Left 20 and Right 50 becomes 20..60. The other
        /// coordinate is left alone.
        /// </summary>
        public static void HandleEdges(this Point[] line, Rectangle drag, Coords dir)
        {
            if (dir == Coords.X)
            {
                if (drag.Left < line[0].X)
                {
                    line[0].X = drag.Left;
                }
                if (drag.Right > line[1].X)
                {
                    line[1].X = drag.Right;
                }
            }
            else
            {
                if (drag.Top < line[0].Y)
                {
                    line[0].Y = drag.Top;
                }
                if (drag.Bottom > line[1].Y)
                {
                    line[1].Y = drag.Bottom;
                }
            }

        }

        /// <summary>
        /// Moves the low end back and the high end forward by shift, so a 20..60 span with shift 5
        /// becomes 15..65.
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

        /// <summary>
        /// Integer division rounds the half-width down for positive widths: X 10 with Width 41
        /// gives 30.
        /// </summary>
        public static int CenterX(this Rectangle rect)
        {
            return rect.X + (rect.Width / 2);
        }

        public static int CenterY(this Rectangle rect)
        {
            return rect.Y + (rect.Height / 2);
        }

        /// <summary>
        /// True when either component is non-zero.
        /// </summary>
        public static bool HasDelta(this Point p)
        {
            return Math.Abs(p.X) > 0 || Math.Abs(p.Y) > 0;
        }

    }
}
