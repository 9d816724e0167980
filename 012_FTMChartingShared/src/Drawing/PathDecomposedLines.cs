/*
 * Stores a run of line points as one flat float array of interleaved x,y pairs, which grows as
 * further points are appended.
 */
using System;
using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for PathDecomposedLines.
	/// </summary>
	public class PathDecomposedLines : PathDecomposedElement
	{
		float[] _coordinates;
		public float[] Coordinates {get{ return _coordinates;}}

		public PathDecomposedLines( PointF[] points )
		{
			if( points != null )
			{
				int count = points.Length;
				// Two floats per point, so 3 points give 6 entries ordered x0,y0,x1,y1,x2,y2.
				_coordinates = new float[2*count];

				int i = 0, j=0;
				for( ; i < count; i++ )
				{
					_coordinates[ j++ ] = points[i].X;
					_coordinates[ j++ ] = points[i].Y;
				}
			}
		}

		internal void Append( PointF[] points )
		{
			int count = points != null ? points.Length : 0;
			if( count == 0 )
				return;

			int pos = _coordinates.Length;
			// Grows the array by two slots for each new point and writes after the existing pairs;
			// for example 4 floats plus 1 point become 6.
			Array.Resize( ref _coordinates, pos + 2*count  );

			int i = 0, j = pos;
			for( ; i < count; i++ )
			{
				_coordinates[ j++ ] = points[i].X;
				_coordinates[ j++ ] = points[i].Y;
			}
		}
	}
}
