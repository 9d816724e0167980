using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Common code for Beizer curve manipulation.
	/// </summary>
	/// <example>A person have a line connected to a rectangular border. The goal is to have a pretty looking connection.</example>
	public static class BezierUtils
	{
        #region Public API

		/// <summary>
		/// Given a list of points (p0, p1, p2, p3, p4 ....) returns a new set of points with degree elevation applied to the supplied points.
		/// With this code you would replace source points with returned ones to perform the elevation.
		/// New points are inserted at the midpoint between existng points this would produce
		/// points p0, p0.5, p1, p1.5, p2, p2.5, p3, p3.5, p4  .... where new points are interleaved with original points.
		/// </summary>
		/// <param name="points">Array of points specifying the control points.</param>
		/// <returns>Points with new control point inserted at the midpoint.</returns>
		public static PointF[] BezierDegreeElevate(PointF[] points)
		{
			// Output keeps the first and last points and puts the midpoint of each consecutive
			// pair between them; interior input points are not copied. For (0,0),(10,0),(10,10)
			// the result is (0,0),(5,0),(10,5),(10,10). The input needs at least one point.
			LineF line;
			line = new LineF();
			List<PointF> tempPoints = new List<PointF>();

			for (int i = 0; i < points.Length - 1; i++)
			{
				line.A = points[i];
				line.B = points[i + 1];
				tempPoints.Add(LineUtils.ParameterizedPoint(0.5f, line));
			}
			// The result always has one more point than the input, so three points become the four
			// of a single cubic segment.
			PointF[] returnValue = new PointF[points.Length + 1];

			returnValue[0] = points[0];
			returnValue[returnValue.Length - 1] = points[points.Length - 1];
			int returnCount = 1;

			foreach (var p in tempPoints)
			{
				returnValue[returnCount] = p;
				returnCount++;
			}
			return returnValue;
		}

		/// <summary>
		/// Outputs a close contour given a rectangle and weight, from the rectangles corners. 
		/// This is used for smoothing the drawing of a primative Rectangle.
		/// </summary>
		/// <example>A polygon with extremely sharp corers scaled down could end up illegible, this algorithm plots smooth lines when it encounters sharp corners, sharp as defined by weight.</example>
		/// <param name="rectangle">Rectangle which is to have its corners smoothed. </param>
		/// <param name="weight">.7 to .95 works well here .7 turns to a straight line, .95 will add smooth edges at the corners.</param>
		public static GraphicsPath BezierRectangleF(RectangleF rectangle, float weight)
		{
			// The four edges run clockwise in screen coordinates (top, right, bottom, left) so the
			// corners are visited in path order.
			PointF a = new PointF(rectangle.Left, rectangle.Top);
			PointF b = new PointF(rectangle.Right, rectangle.Top);
			LineF line1 = new LineF(a, b);

			a = b; b = new PointF(rectangle.Right, rectangle.Bottom);
			LineF line2 = new LineF(a, b);

			a = b; b = new PointF(rectangle.Left, rectangle.Bottom);
			LineF line3 = new LineF(a, b);

			a = b; b = new PointF(rectangle.Left, rectangle.Top);
			LineF line4 = new LineF(a, b);

			GraphicsPath gp = new GraphicsPath();

			// Each call rounds one corner: top-left, top-right, bottom-right, bottom-left. Each
			// straight edge between two corner curves is the line GraphicsPath draws when a new
			// segment is added to the same open figure.
			SubDivide(line4.A, line1.A, line1.B, weight, gp);
			SubDivide(line1.A, line1.B, line2.B, weight, gp);
			SubDivide(line2.A, line2.B, line3.B, weight, gp);
			SubDivide(line3.A, line3.B, line4.B, weight, gp);

			// Adds the last straight edge, from the bottom-left curve back to the top-left one.
			gp.CloseFigure();

			return gp;
		}


    #endregion

        #region Implementation

		/// <summary>
		/// For a given set of points (PointF) this will return a new point considered to be be the supplied t point
		/// along the plotted Beizer Curves. This version interates using the De Casteljau Algorithm, Assuming the last control point is an anchor point.
		/// http://www.gamedev.net/reference/articles/article1599.asp
		/// </summary>
		/// <param name="controlPoints">Array of points in the Beizer curve.</param>
		/// <param name="t">Where in the Beizer Curve your point stands. A value between 0 and 1 is accepted.</param>
		/// <returns>Returns the point at the specified t on Beizer curve. T values go from 0.0 to 1.0, do remember that T value is not the arc length.</returns>
		public static PointF PointOnBezier(PointF[] controlPoints, float t)
		{
			// De Casteljau: each pass replaces k points with k-1 interpolations at t until one
			// remains. At least two control points are needed; for (0,0),(10,0),(10,10) at t=0.5
			// the passes give (5,0),(10,5) and then (7.5,2.5).
			Queue<PointF> points = new Queue<PointF>();

			for (int i = 0; i < controlPoints.Length; i++)
			{
				points.Enqueue(controlPoints[i]);
			}

			do
			{
				// The count is taken before dequeuing, so the inner loop runs one time fewer and
				// the pass leaves exactly one point fewer in the queue.
				int j = points.Count;
				PointF first = points.Dequeue();

				for (int i = 1; i < j; i++)
				{
					PointF p2 = points.Dequeue();
					PointF p = LineUtils.ParameterizedPoint(t, first, p2);

					points.Enqueue(p);
					first = p2;
				}
			} while (points.Count > 1);
			return points.Dequeue();
		}


		/// <summary>
		/// Divides the enclosing rectangle into a series of Beizer Curves connecting them into a single GraphicsPath.
		/// </summary>
		/// <param name="a">First Point in line.</param>
		/// <param name="b">Middle Point in line.</param>
		/// <param name="c">Last Point in line.</param>
		/// <param name="weight">Values between .7 and .95 are good.  Decreasing the weight will make lines smoother but just as the weight gets really low it straights line out.</param>
		/// <param name="graphicsPath">Graphics path the new lines will be added to.</param>
		private static void SubDivide(PointF a, PointF b, PointF c, float weight, GraphicsPath graphicsPath)
		{
			// Each curve end sits at the weight fraction from a neighbour toward the corner b.
			// With weight 0.9 on a 100-unit edge, the curve starts 10 units before the corner; 1
			// collapses it onto the corner.
			PointF p1 = LineUtils.ParameterizedPoint(weight, a, b);
			PointF p2 = LineUtils.ParameterizedPoint(weight, c, b);

			PointF[] bezierPoints = new PointF[3];

			bezierPoints[0] = p1;
			bezierPoints[1] = b;
			bezierPoints[2] = p2;
			// Three points (end, corner, end) become the four points that AddBeziers needs for one
			// cubic curve.
			bezierPoints = BezierDegreeElevate(bezierPoints);
			graphicsPath.AddBeziers(bezierPoints);
		}
        #endregion
	}
}
