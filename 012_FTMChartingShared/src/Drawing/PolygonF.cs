using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace FTM.Charting.Shared.Drawing
{
  /// <summary>
  /// The polygon class.
  /// </summary>
  public class PolygonF
	{
    #region private data

    /// <summary>
    /// Vertex order matters: Contains and the clipping code walk the vertices in list order, and
    /// TryClipLine may reverse this list in place.
    /// </summary>
    private readonly List<PointF> _verices;

    #endregion

    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="PolygonF"/> class.
    /// </summary>
    /// <param name="collection">
    /// The collection. Points should be ordered.
    /// </param>
    public PolygonF(IEnumerable<PointF> collection)
    {
      // The list is copied so later changes to the caller's sequence do not affect the polygon.
      _verices = new List<PointF>(collection);
    }

    #endregion

    #region public methods

    /// <summary>
    /// Determines if a point lies inside the polygon.
    /// </summary>
    /// <param name="point">
    /// The test point.
    /// </param>
    /// <returns>
    /// <c>true</c> if on the polygon, <c>false</c> otherwise.
    /// </returns>
    public bool Contains(PointF point)
		{
			// Even-odd ray casting: a ray from the point toward +X flips the result at each edge
			// it crosses. Empty or single-vertex polygons return false.
			bool returnValue = false;

			if (_verices.Any())
			{
				int i = _verices.Count - 1;
				// Consecutive vertex pairs are tested, starting with the last-to-first edge; a
				// repeated first point gives a degenerate closing edge that never flips the result.
				for (int j = 0; j < _verices.Count;)
				{
					PointF j1;
					PointF i1;
					i1 = _verices[i];
					j1 = _verices[j];
					// The straddle test guarantees i1.Y != j1.Y, so the division is never by zero
					// and horizontal edges are skipped. For edge (0,0)-(0,10) and point (-1,5),
					// the crossing X is 0 and -1 < 0 flips the result.
					if (((j1.Y > point.Y) != (i1.Y > point.Y)) &&
						 (point.X < (i1.X - j1.X)*(point.Y - j1.Y)/(i1.Y - j1.Y) + j1.X))
						returnValue = !returnValue;

					// i trails j, so each pass tests edge [i, j], beginning with [Count-1, 0].
					i = j++;
				}
			}
			return returnValue;
    }

    /// <summary>
    /// Modified Cyrus-Beck clipping into a convex polygon.
    /// from http://www.cs.helsinki.fi/group/goa/mallinnus/lines/clipping.html
    /// </summary>
    /// <param name="subject">
    /// The subject test line.
    /// </param>
    /// <param name="edges">
    /// The viable edges a path could traverse using a line segment.
    /// </param>
    /// <returns>
    /// True if a path could traverse using a path.
    /// </returns>
    private bool CyrusBeckClip(ref LineF subject, IEnumerable<LineF> edges)
    {
      // Cyrus-Beck keeps the parameter range [decenderMax, ascenderMin] of the segment; starting
      // at 0 and 1 keeps the result inside the original segment.
      PointF direction;
      float decenderMax;
      float ascenderMin;
      int dp;
      direction = subject.Direction;
      decenderMax = 0.0F;
      ascenderMin = 1.0F;
      foreach (var edge in edges)
      {
        // The sign of the dot product sorts each edge: -1 can raise the lower bound, +1 can lower
        // the upper bound, 0 means the line is parallel to the edge.
        dp = System.Math.Sign(PointFExtensions.DotProduct(edge.Normal, direction));
        switch (dp)
        {
            case -1: /* backward */
              {
                float t;
                t = subject.ComputeIntersectionT(edge);
                if (t > decenderMax)
                  {
                    decenderMax = t;
                  }
                break;
              }
            case 0: /* the direction is perpendicular to normal, parallel to edge */
              {
                bool onLeft;
                // A parallel line is entirely on one side of the edge, so testing the start point
                // alone decides rejection.
                onLeft = edge.OnLeft(subject.A);
                if (!onLeft)
                  return false; /* Triv Reject, outside of bounds */
                break;
              }
            case 1: /* front facing towards */
              {
                float t;
                t = subject.ComputeIntersectionT(edge);
                if (t < ascenderMin)
                  ascenderMin = t;
                break;
              }
        }
      }
      // An empty range means no part of the segment is inside; subject is returned unchanged on
      // every false path.
      if (decenderMax > ascenderMin)
        return false;
      subject = subject.Morph(decenderMax, ascenderMin);
      return true;
    }

    /// <summary>
    /// This function will create a clipped line, if the line falls within the constraints
    /// of the polygon.
    /// </summary>
    /// <param name="a">
    /// Start of the subject line.
    /// </param>
    /// <param name="b">
    /// End of the subject line.
    /// </param>
    /// <param name="a1">
    /// The parameterized value of Start after being clipped, or is set to empty upon failure.
    /// </param>
    /// <param name="b1">
    /// The parameterized value of End after being clipped, or is set to empty upon failure
    /// </param>
    /// <returns>
    /// True if the line could be clipped against this polygon, false otherwise.
    /// </returns>
    public bool TryClipLine(PointF a, PointF b, out PointF a1, out PointF b1)
    {
      // If the winding fails the convexity test, the vertex list is reversed in place and tested
      // again; the reversal persists for later calls. Contains is unaffected because even-odd does
      // not depend on order.
      if (!IsConvex(_verices))
      {
        _verices.Reverse();
        if (!IsConvex(_verices))
        {
          // Out parameters get PointF.Empty whenever false is returned.
          a1 = b1 = PointF.Empty;
          return false;
        }
      }

      /* clip against all edges including self joining edge. */
      var line = new LineF(a, b);
      // The edges include the closing last-to-first edge.
      if (CyrusBeckClip(ref line, CalculateEdges(_verices)))
      {
        a1 = line.A;
        b1 = line.B;
        return true;
      }
      a1 = b1 = PointF.Empty;
      return false;
    }

    /// <summary>
    /// Checks if the points of the polygon are convex, And do not intersect themselves, using a convex
    /// polygon is necessary for the Cyrus-Beck clipping algorithm.
    /// http://www.cs.helsinki.fi/group/goa/mallinnus/lines/clipping.html
    /// </summary>
    /// <param name="points">
    /// Points of the polygon.
    /// </param>
    /// <returns>
    /// True if the polygon does not intersect itself, false otherwise.
    /// </returns>
    private bool IsConvex(IReadOnlyList<PointF> points)
    {
      // Fewer than 3 points count as convex. CalculateEdges then yields no edges, so the clip
      // keeps the full 0..1 range and returns true.
      if (points.Count < 3)
      {
        return true;
      }
      /*
       *  Check the vertices of the polygon are not reflex, vertices.
       */
      int previous;
      int middle;
      // Starting with the last two vertices makes the first check cover the wrap-around, so every
      // vertex is tested once as the middle. For 4 vertices the triples are (2,3,0), (3,0,1),
      // (0,1,2), (1,2,3).
      previous = points.Count - 2;
      middle = points.Count - 1;
      for (int next = 0; next < points.Count; next++)
      {
        var line = new LineF(points[previous], points[middle]);
        if (!line.OnLeft(points[next]))
        {
          return false;
        }
        previous = middle;
        middle = next;
      }
      return true;
    }

    /// <summary>
    /// Calculates line edges from ordered points.
    /// </summary>
    /// <param name="points">
    /// The points to calculate the edges from.
    /// </param>
    /// <returns>
    /// The edges of the polygon.
    /// </returns>
    private IEnumerable<LineF> CalculateEdges(IReadOnlyList<PointF> points)
    {
      // Fewer than 3 vertices give no edges.
      if (_verices.Count < 3)
      {
        yield break;
      }
      int a = 0;
      int b = 1;
      // Yields consecutive edges and then the closing edge; 3 vertices give 0-1, 1-2, 2-0.
      while (b < _verices.Count)
      {
        yield return new LineF(_verices[a], _verices[b]);
        int c;
        a = (c = b++);
      }
      yield return new LineF(_verices[a], _verices[0]);
    }
    #endregion
  }
}
