/*
 * Collects closed outlines to cut out of a fixed rectangle, and either builds a GDI+ Region from
 * them or splits polylines into the segments that avoid them. Outlines are kept in order in a list
 * that is created on the first exclusion, so a null list means nothing is excluded.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Collections.Generic;

namespace FTM.Charting.Shared.Drawing {

	/// <summary>
	/// RegionBuffer allows one to add exclusion and inclusion regions to a Region.
	/// </summary>
	public class RegionBuffer {

		private readonly RectangleF _bounds;
		private List<PointF[]> _excludePaths;

		public RegionBuffer(RectangleF bounds) {
			_bounds = bounds;
		}

		/// <summary>
		/// Builds a new Region on every call, which the caller owns and must dispose.
		/// </summary>
		public Region ToRegion() {
			var retVal = new Region(_bounds);

			if(_excludePaths != null) {
				foreach(var path in _excludePaths) {
					using(var graphicsPath = new GraphicsPath()) {
						graphicsPath.AddLines(path);
						retVal.Exclude(graphicsPath);
					}
				}
			}

			return retVal;
		}

		public void ExcludeRect(RectangleF rect) {
			if(_excludePaths == null) {
				_excludePaths = new List<PointF[]>();
			}
			_excludePaths.Add(new PointF[] {
				new PointF(rect.Left, rect.Top),
				new PointF(rect.Right, rect.Top),
				new PointF(rect.Right, rect.Bottom),
				new PointF(rect.Left, rect.Bottom),
				new PointF(rect.Left, rect.Top)
			});
		}

		public void ExcludePath(PointF[] closedPath) {
			if(closedPath == null || closedPath.Length < 1) {
				return;
			}

			if(_excludePaths == null) {
				_excludePaths = new List<PointF[]>();
			}
			_excludePaths.Add(closedPath);
		}

		/// <summary>
		/// With no exclusions, fewer than two points, or every segment removed, the input comes
		/// back unchanged as the single figure; otherwise the result is a list of two-point
		/// segments.
		/// </summary>
		public IEnumerable<PointF[]> IntersectLines(PointF[] lines) {
			if(lines != null && lines.Length > 1 && _excludePaths != null) {
				var result = IntersectLines(new List<PointF[]> { lines }, 0);
				if(result != null && result.Any()) {
					return result;
				}
			}

			return new List<PointF[]> { lines };
		}

		private IEnumerable<PointF[]> IntersectLines(
			List<PointF[]> figures, int startExRectIdx
		) {
			if(startExRectIdx >= _excludePaths.Count) {
				return figures;
			}

			var result = new List<PointF[]>();
			foreach(var linePoints in figures) {
				var tmp = new List<PointF[]>();
				for(int i = 1; i < linePoints.Length; i++) {
					var p1 = linePoints[i - 1];
					var p2 = linePoints[i];

					var excluded = false;
					for(int j = startExRectIdx; j < _excludePaths.Count; j++) {
						List<PointF[]> processedLines;
						// Only the first outline that clips the segment is handled here; the
						// recursion with j + 1 applies the later outlines to the pieces left over.
						if(TryProcessIntersectLine(p1, p2, _excludePaths[j], out processedLines)) {
							if(processedLines.Count == 0) {
								excluded = true;
								break;
							}

							var processedFigures = IntersectLines(processedLines, j + 1);
							if(processedFigures == null || !processedFigures.Any()) {
								excluded = true;
								break;
							}

							tmp.AddRange(processedFigures);

							break;
						}
					}

					if(excluded) {
						continue;
					}

					if(tmp.Any()) {
						result.AddRange(tmp);
						tmp.Clear();
					}
					else {
						result.Add(new[] { p1, p2 });
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns false when TryClipLine finds no overlap. Otherwise it keeps a to p1 when a lies
		/// outside the polygon and p2 to b when b lies outside; an empty list means the segment is
		/// inside and is dropped.
		/// </summary>
		private bool TryProcessIntersectLine(
			PointF a, PointF b, PointF[] excludePoly, out List<PointF[]> result
		) {
			var poly = new PolygonF(excludePoly);
			PointF p1, p2;
			if(!poly.TryClipLine(a, b, out p1, out p2)) {
				result = null;
				return false;
			}

			result = new List<PointF[]>();
			if(!poly.Contains(a)) {
				result.Add(new[] { a, p1 });
			}
			if(!poly.Contains(b)) {
				result.Add(new[] { p2, b });
			}
			return true;
		}

	} // End RegionBuffer
}
