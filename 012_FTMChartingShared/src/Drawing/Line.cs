using System;
using System.Drawing;
namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Width and Height are absolute extents, so they never go negative whichever end comes first.
	/// </summary>
	public struct Line
		{
			Point a;
			Point b;
			public Line( Point pA, Point pB )
			{
				a = pA;
				b = pB;
			}
			public Point A
			{
				get{ return a; }
				set{ a = value; }
			}
			public Point B
			{
				get{ return b; }
				set{ b = value; }
			}
			public Point[] Points
			{
				get
				{ return new Point[]{ a, b }; }
			}
			public int Width
			{
				get{ return Math.Abs( a.X - b.X ); }
			}
			public int Height
			{
				get{ return Math.Abs( a.Y - b.Y ); }
			}
		}
public struct LineF
		{
			PointF a;
			PointF b;
			public LineF( PointF pA, PointF pB )
			{
				a = pA;
				b = pB;
			}
			public PointF A
			{
				get{ return a; }
				set{ a = value; }
			}
			public PointF B
			{
				get{ return b; }
				set{ b = value; }
			}
			public PointF[] Points
			{
				get
				{ return new PointF[]{ a, b }; }
			}
			public float Width
			{
				get{ return Math.Abs( a.X - b.X ); }
			}
			public float Height
			{
				get{ return Math.Abs( a.Y - b.Y ); }
			}
	#region Extensions

			/// <summary>
			/// Return a normal to this vector
			/// </summary>
			public PointF Normal
			{
				get
				{
					// Direction (dx, dy) turned to (dy, -dx), as long as the segment rather than
					// unit length; A(0,0) B(2,0) gives (0,-2).
					return new PointF( B.Y - A.Y, A.X - B.X );
				}
			}

			/// <summary>
			/// Return the direction vector
			/// </summary>
			public PointF Direction
			{
				get
				{
					return new PointF( B.X - A.X, B.Y - A.Y );
				}
			}

			/// <summary>
			/// Test if a point is on the left of this line.
			/// </summary>
			/// <param name="p"></param>
			/// <returns></returns>
			public bool OnLeft( PointF p )
			{
				LineF edge = this; // make a holding copy
				PointF P = p.Sub( edge.A );
				// Points on the line count as left because the test is >= 0; A(0,0) B(1,0) with
				// p(0,1) gives cross 1, so true.
				return edge.B.Sub( edge.A ).CrossProduct( P ) >= 0;
			}

			/// <summary>
			/// Compute the parameter point where this cuts an edge
			/// </summary>
			/// <param name="edge"></param>
			/// <returns></returns>
			internal float ComputeIntersectionT( LineF edge )
			{
				LineF s = this; // make a holding copy
				PointF D = edge.A.Sub( s.A );

				PointF dE = s.Direction;
				PointF dS = edge.Direction;

				// Parameter along this line where it meets the infinite line through edge: this
				// (0,0)-(2,0) and edge (1,-1)-(1,1) give -2 / -4 = 0.5, the point (1,0). Parallel
				// lines make the divisor zero; overlapping ones give NaN, mapped to 0, the rest
				// give infinity.
				float t = dS.CrossProduct( D ) / dS.CrossProduct( dE );
				if( float.IsNaN( t ) )
					t = 0;

				return t;
			}

			/// <summary>
			/// Take an existing line and morph it
			/// </summary>
			/// <returns></returns>
			public LineF Morph( float tA, float tB )
			{
				// Parameters run from A to B: Morph(0, 1) returns the same line, Morph(0.25, 0.75)
				// its middle half, and values outside 0..1 extend it.
				PointF dir = Direction;
				return new LineF( A.Add( dir.Mul( tA ) ), A.Add( dir.Mul( tB ) ) );
			}
	#endregion
		}
}
