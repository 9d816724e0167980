/*
 * Builds a GDI+ GraphicsPath and, alongside it, a list of decomposed elements that readers can
 * enumerate. Line runs go into PathDecomposedLines, arcs into PathDecomposedArc, and Bezier
 * segments go only into the GraphicsPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using SDP = System.Drawing.PointF;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for PathBuffer.
	/// </summary>
	public class PathBuffer : IDisposable
	{
		GraphicsPath _path;
		public GraphicsPath SDPath { get { return _path; } }
		/// <summary>
		/// Set by StartFigure and cleared by every add, so the next AddLines starts a new
		/// decomposed element instead of extending the previous one.
		/// </summary>
		bool _isNewFigure;

		List<PathDecomposedElement> _elements = new List<PathDecomposedElement>();

		/// <summary>
		/// Constructor
		/// </summary>
		public PathBuffer()
		{
			_path = new GraphicsPath();
		}

		/// <summary>
		/// Free unmanaged variables
		/// </summary>
		public void Dispose()
		{
			_path?.Dispose();
			_path = null;
		}

		public void StartFigure()
		{
			_path.StartFigure();
			_isNewFigure = true;
		}

		public void AddLine( float x1, float y1, float x2, float y2 )
		{
			AddLines( new SDP[]{ new SDP(x1,y1), new SDP(x2,y2) } );
		}

		public void AddLines( SDP[] points )
		{
			if( points == null || points.Length < 1 )
				return;

			_path.AddLines( points );

			// build decomposed path
			var lastDLine = _elements.LastOrDefault() as PathDecomposedLines;
			// Example: StartFigure, AddLine(0,0,1,1), AddLine(1,1,2,0) gives one lines element
			// holding 8 coordinates; an arc in between would make the second call start a new
			// element.
			if( _isNewFigure || lastDLine == null )
				_elements.Add( new PathDecomposedLines( points ) );
			else
				lastDLine.Append( points );

			_isNewFigure = false;
		}

		internal void AddBeziers( SDP[] points )
		{
			_path.AddBeziers( points );
			_isNewFigure = false;
		}

		public void AddArc( RectangleF rect, float startAng, float sweepAng )
		{
			_path.AddArc( rect, startAng, sweepAng );

			// build decomposed path
			PathDecomposedArc arc = new PathDecomposedArc( rect, startAng, sweepAng );
			_elements.Add( arc );

			_isNewFigure = false;
		}

		public IEnumerator<PathDecomposedElement> GetElements()
		{
			return _elements?.GetEnumerator();
		}
	}
}
