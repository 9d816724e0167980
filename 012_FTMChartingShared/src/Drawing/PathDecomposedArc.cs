/*
 * Records an elliptical arc by its bounding rectangle and start and sweep angles in degrees, and
 * computes its end points and radii.
 */
using System;
using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for PathDecomposedArc.
	/// </summary>
	public class PathDecomposedArc : PathDecomposedElement
	{
		readonly RectangleF _rect;
		readonly float _startAng;
		readonly float _sweepAng;

		public bool IsClockwise { get {return _sweepAng > 0;} }

		internal PathDecomposedArc( RectangleF rect, float startAng, float sweepAng )
		{
			_rect = rect;
			_startAng = startAng;
			_sweepAng = sweepAng;
		}

		public void GetStartPoint( out double x, out double y )
		{
			GetPoint( _startAng, out x, out y );
		}

		public void GetEndPoint( out double x, out double y )
		{
			GetPoint( _startAng + _sweepAng, out x, out y );
		}

		public void GetSize( out double x, out double y )
		{
			// Half the width and height: the x and y radii of the ellipse.
			x = 0.5 * _rect.Width ;
			y = 0.5 * _rect.Height ;
		}

		private void GetPoint( double ang, out double x, out double y )
		{
			ang *= Math.PI / 180.0;
			// Example: rect (0,0,2,2) at 90 degrees gives x = 0 + 1*(1+0) = 1 and y = 0 + 1*(1+1)
			// = 2.
			x = _rect.X + 0.5 * _rect.Width * (1 + Math.Cos( ang ));
			y = _rect.Y + 0.5 * _rect.Height * (1 + Math.Sin( ang ));
		}
	}
}
