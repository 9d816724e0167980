/*
 * Applies a GDI+ Matrix to points, rectangles, regions and lines, either through
 * Matrix.TransformPoints or by hand from the six values of Matrix.Elements, in the order m11, m12,
 * m21, m22, dx, dy. The array overloads and the region overload change their argument in place.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FTM.Charting.Shared.Drawing {
	/// <summary>
	/// MatrixUtils contains graphical transformation methods such as TransformPoints,
	/// etc.
	/// </summary>
	public static class MatrixUtils {

		/// <summary>
		/// TransformPoint
		/// </summary>
		public static Point TransformPoint(Matrix m, Point point) {
			// Matrix.TransformPoints works only on arrays, so the point is wrapped in a
			// one-element array and read back.
			Point[] pointsToTransform = new Point[] { point };
			m.TransformPoints(pointsToTransform);
			return pointsToTransform[0];
		}

		/// <summary>
		/// TransformPoint
		/// </summary>
		public static PointF TransformPoint(Matrix m, PointF point) {
			// Applies x' = m11·x + m21·y + dx and y' = m12·x + m22·y + dy; with a pure translation
			// {1,0,0,1,5,3}, (2,2) maps to (7,5).
			float[] elements = m.Elements;
			return new PointF {
				X = elements[0] * point.X + elements[2] * point.Y + elements[4],
				Y = elements[1] * point.X + elements[3] * point.Y + elements[5]
			};
		}

		/// <summary>
		/// TransformPoints
		/// </summary>
		public static Point[] TransformPoints(Matrix m, Point[] points) {
			m.TransformPoints(points);
			return points;
		}

		/// <summary>
		/// TransformPoints
		/// </summary>
		public static PointF[] TransformPoints(Matrix m, PointF[] points) {
			m.TransformPoints(points);
			return points;
		}

		/// <summary>
		/// TransformRectangle
		/// </summary>
		public static RectangleF TransformRectangle(Matrix m, RectangleF rectangle) {
			// Only the location gets the full transform. The size is scaled by m11 and m22 alone,
			// so rotation and shear are ignored and a negative scale gives a negative width or
			// height. With {2,0,0,2,10,0}, rectangle (1,1,3,4) becomes (12,2,6,8).
			PointF rectLoc = rectangle.Location;
			SizeF rectSz = rectangle.Size;

			float[] elements = m.Elements;

			var transformedPoint = new PointF {
				X = elements[0] * rectLoc.X + elements[2] * rectLoc.Y + elements[4],
				Y = elements[1] * rectLoc.X + elements[3] * rectLoc.Y + elements[5]
			};

			var transformedSize = new SizeF {
				Width = elements[0] * rectSz.Width, Height = elements[3] * rectSz.Height
			};

			var transformedRect = new RectangleF(transformedPoint, transformedSize);

			return transformedRect;
		}

		/// <summary>
		/// TransformRectangle
		/// </summary>
		public static Rectangle TransformRectangle(Matrix m, Rectangle rectangle) {
			Point rectLoc = rectangle.Location;
			Size rectSz = rectangle.Size;

			float[] elements = m.Elements;

			var transformedPoint = new PointF {
				X = elements[0] * rectLoc.X + elements[2] * rectLoc.Y + elements[4],
				Y = elements[1] * rectLoc.X + elements[3] * rectLoc.Y + elements[5]
			};

			var transformedSize = new SizeF {
				Width = elements[0] * rectSz.Width, Height = elements[3] * rectSz.Height
			};

			// Conversion back to integer values is left to GraphicsUtils.
			rectLoc = GraphicsUtils.ConvertPoint(transformedPoint);
			rectSz = GraphicsUtils.ConvertSize(transformedSize);

			var transformedRect = new Rectangle(rectLoc, rectSz);

			return transformedRect;
		}

		/// <summary>
		/// TransformRectangles
		/// </summary>
		public static void TransformRectangles(Matrix m, RectangleF[] rectangles) {
			for(int index = 0;index < rectangles.Length;++index) {
				rectangles[index] =
					MatrixUtils.TransformRectangle(m, rectangles[index]);
			}
		}

		/// <summary>
		/// TransformRectangles
		/// </summary>
		public static void TransformRectangles(Matrix m, Rectangle[] rectangles) {
			for(int index = 0;index < rectangles.Length;++index) {
				rectangles[index] =
					MatrixUtils.TransformRectangle(m, rectangles[index]);
			}
		}

		/// <summary>
		/// TransformRegion
		/// </summary>
		public static Region TransformRegion(Matrix m, Region region) {
			// Transforms the caller's region itself, and the returned object is that same
			// instance.
			region.Transform(m);
			return region;
		}

		/// <summary>
		/// TransformLine
		/// </summary>
		public static LineF TransformLine(Matrix m, LineF line) {
			line.A = MatrixUtils.TransformPoint(m, line.A);
			line.B = MatrixUtils.TransformPoint(m, line.B);

			return line;
		}

		/// <summary>
		/// TransformLines
		/// </summary>
		public static void TransformLines(Matrix m, LineF[] lines) {
			for(int index = 0;index < lines.Length;++index) {
				lines[index] = MatrixUtils.TransformLine(m, lines[index]);
			}

			return;
		}

	} // end MatrixUtils
}
