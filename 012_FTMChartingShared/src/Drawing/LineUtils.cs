/*
 * Supplies plane geometry in two sets of overloads: float versions over LineF, PointF and
 * RectangleF, and integer versions over Line, Point and Rectangle that round results to whole
 * pixels. Parametric interpolation underlies point finding, extension and point-to-line distance.
 * Intersection solves both lines in parametric form and throws LineException subclasses for
 * parallel or coincident lines, while the rectangle tests first classify both ends with
 * Cohen–Sutherland outcodes.
 */
using System;
using System.Drawing;

namespace FTM.Charting.Shared.Drawing {
	/// <summary>
	/// LineUtils exposes a bunch of mathematical methods that work against the LineF struct.
	/// </summary>
	public static class LineUtils {
		public static PointF ParameterizedPoint(float t, LineF line) {
			return ParameterizedPoint(t, line.A.X, line.A.Y, line.B.X, line.B.Y);
		}

		public static PointF ParameterizedPoint(float t, PointF p1, PointF p2) {
			return ParameterizedPoint(t, p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>
		/// Linear interpolation: t = 0 gives (x1, y1), t = 1 gives (x2, y2), and values outside
		/// 0..1 extend past the ends; (0,0) to (10,4) at t = 0.5 gives (5,2).
		/// </summary>
		public static PointF ParameterizedPoint(float t, float x1, float y1, float x2, float y2) {
			float x = (x2 - x1) * t + x1;
			float y = (y2 - y1) * t + y1;
			return new PointF(x, y);
		}

		public static float Slope(LineF line) {
			return (line.B.Y - line.A.Y) / (line.B.X - line.A.X);
		}

		/// <summary>
		/// Solves y = slope * x + b at end B; for (0,1) to (2,5) the slope is 2, so b = 5 - 2 * 2 =
		/// 1.
		/// </summary>
		public static float YIntercept(LineF line) {
			float slope = LineUtils.Slope(line);
			return line.B.Y - (slope * line.B.X);
		}

		public static float Length(LineF line) {
			float dX = (line.B.X - line.A.X);
			float dY = (line.B.Y - line.A.Y);

			return (float)Math.Sqrt((dX * dX) + (dY * dY));
		}

		/// <summary>
		/// Treats both lines as infinite. ua and ub are numerators and commonDenominator is the
		/// cross product of the two directions, zero exactly when they are parallel, so the point
		/// may lie outside either segment. For (0,0)-(2,2) against (0,2)-(2,0), ua = -4 and the
		/// denominator is -8, so t = 0.5 along lineA gives (1,1).
		/// </summary>
		public static PointF Intersection(LineF lineA, LineF lineB) {
			float ua =
				(
					((lineB.B.X - lineB.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineB.B.Y - lineB.A.Y) * (lineA.A.X - lineB.A.X))
				);

			float ub =
				(
					((lineA.B.X - lineA.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineA.B.Y - lineA.A.Y) * (lineA.A.X - lineB.A.X))
				);

			float commonDenominator =
				(lineB.B.Y - lineB.A.Y) * (lineA.B.X - lineA.A.X)
				-
				(lineB.B.X - lineB.A.X) * (lineA.B.Y - lineA.A.Y);

			// The comparison is exact, so nearly parallel lines pass through and give a very
			// distant point; a zero denominator means distinct parallel lines when either
			// numerator is nonzero, and overlapping lines when both are zero.
			if(commonDenominator == 0f && (ua != 0f || ub != 0f)) {
				throw new ParallelLineException("Lines are parallel");
			}
			else if(commonDenominator == 0f && ua == ub && ua == 0) {
				throw new CoincidentLineException("Lines are coincident");
			}

			float uaDenominator = (float)ua / (float)commonDenominator;
			float ubDenominator = (float)ub / (float)commonDenominator;

			float x = (lineA.B.X - lineA.A.X) * uaDenominator + (float)lineA.A.X;
			float y = (lineA.B.Y - lineA.A.Y) * uaDenominator + (float)lineA.A.Y;

			return new PointF(x, y);
		}

		/// <summary>
		/// Checks only the ua ratio against 0..1, so it tests whether the infinite lineB crosses
		/// the segment lineA and is not symmetric. Parallel lines give false; coincident lines give
		/// true without checking that the segments overlap.
		/// </summary>
		public static bool Intersects(LineF lineA, LineF lineB) {
			bool intersects = false;

			float ua =
				(
					((lineB.B.X - lineB.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineB.B.Y - lineB.A.Y) * (lineA.A.X - lineB.A.X))
				);

			float ub =
				(
					((lineA.B.X - lineA.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineA.B.Y - lineA.A.Y) * (lineA.A.X - lineB.A.X))
				);

			float commonDenominator =
				(lineB.B.Y - lineB.A.Y) * (lineA.B.X - lineA.A.X)
				-
				(lineB.B.X - lineB.A.X) * (lineA.B.Y - lineA.A.Y);

			if(commonDenominator == 0f && ua != ub) {
				intersects = false;
			}
			else if(commonDenominator == 0f && ua == ub && ua == 0) {
				intersects = true;
			}
			else {
				float uaDenominator = (float)ua / (float)commonDenominator;
				if(uaDenominator <= 1f && uaDenominator >= 0f) {
					intersects = true;
				}
			}

			return intersects;
		}

		/// <summary>
		/// Measures to the infinite line: u / len² is the parameter of the foot of the
		/// perpendicular, and it is not clamped to the segment. For (0,0)-(10,0) and point (3,4), u
		/// = 30 and len² = 100, so t = 0.3, the foot is (3,0) and the distance is 4. A zero-length
		/// segment gives 0/0 and a NaN result.
		/// </summary>
		public static float Distance(LineF line, PointF point) {

			// From Wikipedia article on Distance from Point to Line
			float u = ((point.X - line.A.X) * (line.B.X - line.A.X)) +
				((point.Y - line.A.Y) * (line.B.Y - line.A.Y));

			float len = LineUtils.Length(line);

			len = len * len;

			PointF intersection = ParameterizedPoint(u / len, line);

			return LineUtils.Length(new LineF() { A = intersection, B = point });
		}

		/// <summary>
		/// Both codes zero means both ends are inside the rectangle or on its edge. A shared bit
		/// means both ends lie beyond the same side. Otherwise the result is true as soon as the
		/// segment crosses an edge between the edge's ends.
		/// </summary>
		public static bool Intersects(LineF line, RectangleF rectangle) {
			bool intersects = false;
			int codeA = LineUtils.FindCohenSutherlandCode(line.A, rectangle);
			int codeB = LineUtils.FindCohenSutherlandCode(line.B, rectangle);
			if((codeA | codeB) == 0) {
				intersects = true;
			}
			else if((codeA & codeB) != 0) {
				intersects = false;
			}
			else {
				// Neither outcode test decides, so each of the four edges is tried until one
				// crossing lies within both the segment and the edge.
				LineF[] rectangleLines = LineUtils.Lines(rectangle);

				for(int index = 0;index < rectangleLines.Length;++index) {
					try {
						// Throws for an edge that is parallel to the segment's line or lies on it,
						// and the catch below then moves on to the next edge.
						PointF intersectedPoint = LineUtils.Intersection(line, rectangleLines[index]);
						// Both one-sided tests are needed because each one checks only that the
						// crossing falls within its first argument.
						if(!LineUtils.Intersects(line, rectangleLines[index]) || !LineUtils.Intersects(rectangleLines[index], line)) {
							continue;
						}
						intersects = true;
					}
					catch {
						continue;
					}

					break;
				}
			}

			return intersects;
		}

		/// <summary>
		/// Bits: 1 beyond Bottom (greater Y), 2 above the top, 8 right of Right, 4 left of Left; a
		/// point on an edge counts as inside. A point above and to the left gets 2 | 4 = 6.
		/// </summary>
		public static int FindCohenSutherlandCode(PointF point, RectangleF rectangle) {
			int code = 0x0000;

			if(point.Y > rectangle.Bottom) {
				code |= 0x0001;
			}
			else if(point.Y < rectangle.Y) {
				code |= 0x0002;
			}

			if(point.X > rectangle.Right) {
				code |= 0x0008;
			}
			else if(point.X < rectangle.Left) {
				code |= 0x0004;
			}

			return code;
		}

		public static LineF[] Lines(RectangleF rectangle) {
			return new LineF[] {
				new LineF(
					new PointF(rectangle.Left, rectangle.Top),
					new PointF(rectangle.Right, rectangle.Top)
				),
				new LineF(
					new PointF(rectangle.Left, rectangle.Bottom),
					new PointF(rectangle.Right, rectangle.Bottom)
				),
				new LineF(
					new PointF(rectangle.Left, rectangle.Top),
					new PointF(rectangle.Left, rectangle.Bottom)
				),
				new LineF(
					new PointF(rectangle.Right, rectangle.Top),
					new PointF(rectangle.Right, rectangle.Bottom)
				)
			};
		}

		/// <summary>
		/// FindTValue
		/// </summary>
		public static float FindTValue(LineF line, float extensionLength) {
			// Gives the parameter of the point extensionLength past end B; length 10 with
			// extension 5 gives 1.5, and a negative extension moves back toward A. A zero-length
			// line divides by zero.
			float length = LineUtils.Length(line);
			return (length + extensionLength) / length;
		}

		/// <summary>
		/// FindPoint
		/// </summary>
		public static PointF FindPoint(LineF line, float offsetFromEnd) {
			return LineUtils.ParameterizedPoint(LineUtils.FindTValue(line, offsetFromEnd), line);
		}

		public static Point ParameterizedPoint(float t, Line line) {
			return LineUtils.ParameterizedPoint(t, line.A.X, line.A.Y, line.B.X, line.B.Y);
		}

		public static Point ParameterizedPoint(float t, Point p1, Point p2) {
			return LineUtils.ParameterizedPoint(t, p1.X, p1.Y, p2.X, p2.Y);
		}

		/// <summary>
		/// Each coordinate is computed as a float and rounded by Math.Round, which by default
		/// rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		public static Point ParameterizedPoint(float t, int x1, int y1, int x2, int y2) {
			int x = (int)Math.Round((x2 - x1) * t + x1);
			int y = (int)Math.Round((y2 - y1) * t + y1);
			return new Point(x, y);
		}

		/// <summary>
		/// Unlike the float overload, a vertical line returns float.MaxValue instead of dividing by
		/// zero.
		/// </summary>
		public static float Slope(Line line) {
			float slope = float.MaxValue;

			if(line.B.X != line.A.X) {
				slope = ((float)line.B.Y - (float)line.A.Y) / ((float)line.B.X - (float)line.A.X);
			}

			return slope;
		}

		public static float YIntercept(Line line) {
			float slope = LineUtils.Slope(line);
			return line.B.Y - (slope * line.B.X);
		}

		public static float Length(Line line) {
			float dX = ((float)line.B.X - (float)line.A.X);
			float dY = ((float)line.B.Y - (float)line.A.Y);

			return (float)Math.Sqrt((dX * dX) + (dY * dY));
		}

		/// <summary>
		/// Same parametric solution as the float overload, but the numerators and the denominator
		/// are int products, so coordinates must be small enough for those products to fit; only
		/// the final point is rounded.
		/// </summary>
		public static Point Intersection(Line lineA, Line lineB) {
			int ua =
				(
					((lineB.B.X - lineB.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineB.B.Y - lineB.A.Y) * (lineA.A.X - lineB.A.X))
				);

			int ub =
				(
					((lineA.B.X - lineA.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineA.B.Y - lineA.A.Y) * (lineA.A.X - lineB.A.X))
				);

			int commonDenominator =
				(lineB.B.Y - lineB.A.Y) * (lineA.B.X - lineA.A.X)
				-
				(lineB.B.X - lineB.A.X) * (lineA.B.Y - lineA.A.Y);

			if (commonDenominator == 0 && (ua != 0 || ub != 0)) {
				throw new ParallelLineException("Lines are parallel");
			}
			else if (commonDenominator == 0 && ua == ub && ua == 0) {
				throw new CoincidentLineException("Lines are coincident");
			}

			float uaDenominator = (float)ua / (float)commonDenominator;
			float ubDenominator = (float)ub / (float)commonDenominator;

			float x = (lineA.B.X - lineA.A.X) * uaDenominator + lineA.A.X;
			float y = (lineA.B.Y - lineA.A.Y) * uaDenominator + lineA.A.Y;

			return new Point((int)Math.Round(x), (int)Math.Round(y));
		}

		public static bool Intersects(Line lineA, Line lineB) {
			bool intersects = false;

			int ua =
				(
					((lineB.B.X - lineB.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineB.B.Y - lineB.A.Y) * (lineA.A.X - lineB.A.X))
				);

			int ub =
				(
					((lineA.B.X - lineA.A.X) * (lineA.A.Y - lineB.A.Y))
					-
					((lineA.B.Y - lineA.A.Y) * (lineA.A.X - lineB.A.X))
				);

			int commonDenominator =
				(lineB.B.Y - lineB.A.Y) * (lineA.B.X - lineA.A.X)
				-
				(lineB.B.X - lineB.A.X) * (lineA.B.Y - lineA.A.Y);

			if (commonDenominator == 0 && ua != ub) {
				intersects = false;
			}
			else if (commonDenominator == 0 && ua == ub && ua == 0) {
				intersects = true;
			}
			else {
				float uaDenominator = (float)ua / (float)commonDenominator;
				if (uaDenominator <= 1.0f && uaDenominator >= 0f) {
					intersects = true;
				}
			}

			return intersects;
		}

		/// <summary>
		/// The foot of the perpendicular is rounded to a whole-pixel point by the integer
		/// ParameterizedPoint, so the result can differ slightly from the exact perpendicular
		/// distance.
		/// </summary>
		public static float Distance(Line line, Point point) {

			// From Wikipedia article on Distance from Point to Line
			float u = (((float)point.X - (float)line.A.X) * ((float)line.B.X - (float)line.A.X)) +
				(((float)point.Y - (float)line.A.Y) * ((float)line.B.Y - (float)line.A.Y));

			float len = LineUtils.Length(line);

			len = len * len;

			Point intersection = ParameterizedPoint(u / len, line);

			return LineUtils.Length(new Line() { A = intersection, B = point });
		}

		public static bool Intersects(Line line, Rectangle rectangle) {
			bool intersects = false;
			int codeA = LineUtils.FindCohenSutherlandCode(line.A, rectangle);
			int codeB = LineUtils.FindCohenSutherlandCode(line.B, rectangle);
			if ((codeA | codeB) == 0) {
				intersects = true;
			}
			else if ((codeA & codeB) != 0) {
				intersects = false;
			}
			else {
				Line[] rectangleLines = LineUtils.Lines(rectangle);

				for (int index = 0; index < rectangleLines.Length; ++index) {
					try {
						Point intersectedPoint =
							LineUtils.Intersection(line, rectangleLines[index]);
						if (!LineUtils.Intersects(line, rectangleLines[index]) || !LineUtils.Intersects(rectangleLines[index], line)) {
							continue;
						}
						intersects = true;
					}
					catch {
						continue;
					}

					break;
				}
			}

			return intersects;
		}

		public static int FindCohenSutherlandCode(Point point, Rectangle rectangle) {
			int code = 0x0000;

			if (point.Y > rectangle.Bottom) {
				code |= 0x0001;
			}
			else if (point.Y < rectangle.Y) {
				code |= 0x0002;
			}

			if (point.X > rectangle.Right) {
				code |= 0x0008;
			}
			else if (point.X < rectangle.Left) {
				code |= 0x0004;
			}

			return code;
		}

		public static Line[] Lines(Rectangle rectangle) {
			return new Line[] {
				new Line(
					new Point(rectangle.Left, rectangle.Top),
					new Point(rectangle.Right, rectangle.Top)
				),
				new Line(
					new Point(rectangle.Left, rectangle.Bottom),
					new Point(rectangle.Right, rectangle.Bottom)
				),
				new Line(
					new Point(rectangle.Left, rectangle.Top),
					new Point(rectangle.Left, rectangle.Bottom)
				),
				new Line(
					new Point(rectangle.Right, rectangle.Top),
					new Point(rectangle.Right, rectangle.Bottom)
				)
			};
		}

		/// <summary>
		/// FindTValue
		/// </summary>
		public static float FindTValue(Line line, float extensionLength) {
			float length = LineUtils.Length(line);
			return (length + extensionLength) / length;
		}

		/// <summary>
		/// FindPoint
		/// </summary>
		public static PointF FindPoint(Line line, int offsetFromEnd) {
			// Interpolates with the integer overload, so the returned PointF holds coordinates
			// already rounded to whole pixels.
			return LineUtils.ParameterizedPoint(
				LineUtils.FindTValue(line, offsetFromEnd),
				line
			);
		}

	} // end LineUtils
}
