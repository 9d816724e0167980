/*
 * Implements a primitives renderer on a WPF DrawingContext, passing each call to the single
 * context given to the constructor. Chart brushes are turned into WPF brushes before rectangles
 * are drawn. Paths arrive as a decomposition into line runs and arcs. When a pen is given, each
 * piece is stroked on its own; when only a brush is given, the pieces are merged into one filled
 * geometry. Each PushClip or PushTransform needs a matching Pop, and StartPage pushes a clip that
 * ClosePage pops.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using FTM.Charting.Shared.Drawing;
using FTM.Reports.Interfaces;
using FormatExtras = FTM.Shared.PersonFormatUtilities.FormatExtras;

namespace FTM.Reports {
	public class DrawingContextRenderer
		: FTM.Reports.Interfaces.IPrimitivesRenderer {

		/// <summary>
		/// Every call draws into this context, and the renderer never closes it.
		/// </summary>
		DrawingContext _dc;

		public DrawingContextRenderer(DrawingContext dc) {
			_dc = dc;
		}


		public virtual void DrawImage(ImageSource src,
									   Rect frame, bool isMainObject) {
			_dc.DrawImage(src, frame);
		}

		public virtual void DrawLine(Pen pen, Point x,Point y) {
			_dc.DrawLine(pen, x, y);
		}

		public virtual void DrawChartRectangle(ChartBrush cb,
												 Pen pen, Rect rect, double cornerR) {
			// The brush stays null when cb is neither a solid nor a gradient chart brush. The
			// rectangle is then drawn with the pen only.
			Brush brush = null;
			{
				var b = cb as SolidColorChartBrush;
				if (b != null) {
					brush = new SolidColorBrush(Color.FromArgb(b.Color.A, b.Color.R, b.Color.G, b.Color.B));
				}
			}
			{
				var b = cb as GradientChartBrush;
				if (b != null) {
					Point start, end;
					// The points are relative to the rectangle's box, the WPF default. Vertical
					// runs from top-centre (0.5,0) to bottom-centre (0.5,1); any other mode runs
					// diagonally from top-left to bottom-right.
					switch (b.GradientMode) {
						case GradientChartBrush.Mode.Vertical:
							start = new Point(0.5, 0);
							end = new Point(0.5, 1);
							break;
						default:
							start = new Point(0, 0);
							end = new Point(1, 1);
							break;
					}
					brush = new LinearGradientBrush(Color.FromArgb(b.StartColor.A, b.StartColor.R, b.StartColor.G, b.StartColor.B),
						Color.FromArgb(b.EndColor.A, b.EndColor.R, b.EndColor.G, b.EndColor.B), start, end);
				}
			}
			DrawRectangle(brush, pen, rect, cornerR);
		}
		public virtual void DrawRectangle(Brush brush,
												 Pen pen, Rect rect, double cornerR) {
			// A radius of zero or less gives square corners. Otherwise the same value is used for
			// both radii, so cornerR 4 rounds each corner 4 by 4.
			if (cornerR <= 0) {
				_dc.DrawRectangle(brush, pen, rect);
			} else {
				_dc.DrawRoundedRectangle(brush, pen, rect, cornerR, cornerR);
			}
		}

		/// <summary>
		/// Nothing is drawn when the path is not a decompositor, when it yields no pieces, or when
		/// both pen and brush are null. With a pen, the brush is used only for arcs, because line
		/// runs are drawn as separate strokes. Without a pen, the private overload fills everything
		/// with the brush.
		/// </summary>
		public void DrawPath(Brush brush, Pen pen, IPathInfo path) {
			double x=0, y=0;
			var dec = path as IPathDecompositor;
			if (dec == null || !dec.Any())
				return;
			if (pen != null) {
				foreach (var it in dec) {
					var lines = it as PathDecomposedLines;
					if (lines != null) {
						var coords = lines.Coordinates;
						// Coordinates hold flat x,y pairs. For example, six values give three
						// points and so two lines. A null or empty array is skipped.
						var total = coords?.Length ?? 0;
						if (total == 0)
							continue;
						var prevPt = new Point(coords[0], coords[1]);
						int i = 2;
						while (i < total) {
							var next = new Point(coords[i++], coords[i++]);
							_dc.DrawLine(pen, prevPt, next);
							prevPt = next;
						}
						continue;
					}
					var arc = it as PathDecomposedArc;
					if (arc != null) {
						// Each arc gets its own single-figure geometry. It runs from the start
						// point to the end point, with radii taken from GetSize.
						var geom = new PathGeometry();
						var fig = new PathFigure();
						geom.Figures.Add(fig);
						arc.GetStartPoint(out x, out y);
						fig.StartPoint = new Point(x, y);
						var seg = new ArcSegment();
						fig.Segments.Add(seg);
						arc.GetEndPoint(out x, out y);
						seg.Point = new Point(x, y);
						arc.GetSize(out x, out y);
						seg.Size = new Size(x, y);
						seg.SweepDirection = arc.IsClockwise ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
						geom.Freeze();
						_dc.DrawGeometry(brush, pen, geom);
					}
				}
			} else if (brush != null) {
				DrawPath(brush, dec);
			}
		}

		/// <summary>
		/// All pieces go into one figure that starts at the first piece's first point, so the brush
		/// fills the joined outline. No pen is passed, which is why the segments are left
		/// unstroked.
		/// </summary>
		void DrawPath(Brush brush, IPathDecompositor decomp) {
			double x=0, y=0;
			var pGeom = new PathGeometry();
			PathFigure pFigure = null;
			foreach (var it in decomp) {
				{
					var lines = it as PathDecomposedLines;
					if (lines != null) {
						var coords = lines.Coordinates;
						var total = coords?.Length ?? 0;
						if (total == 0)
							continue;
						var prevPt = new Point(coords[0], coords[1]);
						if (pFigure == null) {
							pFigure = new PathFigure();
							pFigure.StartPoint = prevPt;
							pGeom.Figures.Add(pFigure);
						}
						int i = 2;
						while (i < total) {
							var next = new Point(coords[i++], coords[i++]);
							// The constructor sets an unstroked segment, and its Point is then
							// moved to next, so each segment ends at the following coordinate
							// pair.
							var s = new LineSegment(prevPt, false);
							pFigure.Segments.Add(s);
							s.Point = next;
							prevPt = next;
						}
						continue;
					}
				}
				{
					var arc = it as PathDecomposedArc;
					if (arc != null) {
						arc.GetStartPoint(out x, out y);
						var start = new Point(x, y);
						if (pFigure == null) {
							pFigure = new PathFigure();
							pFigure.StartPoint = start;
							pGeom.Figures.Add(pFigure);
						} else {
							// An invisible line joins the figure's current end to the arc's start,
							// which keeps the figure continuous for filling.
							var line = new LineSegment();
							line.Point = start;
							line.IsStroked = false;
							pFigure.Segments.Add(line);
						}
						var seg = new ArcSegment();
						pFigure.Segments.Add(seg);
						arc.GetEndPoint(out x, out y);
						seg.Point = new Point(x, y);
						arc.GetSize(out x, out y);
						seg.Size = new Size(x, y);
						seg.SweepDirection = arc.IsClockwise ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
					}
				}
			}
			pGeom.Freeze();
			_dc.DrawGeometry(brush, null, pGeom);
		}

		public virtual void DrawText(string text,
												TextAttributes attrs,
												FormatExtras extras, Rect frame) {
			var formatted = attrs.CreateFormattedText(text);
			// With ForceLimitedWidth, the text wraps at the frame width. Otherwise it is held to
			// one line.
			if (attrs.ForceLimitedWidth) {
				formatted.MaxTextWidth = frame.Width;
			} else {
				formatted.MaxLineCount = 1;
			}
			// The clip keeps overflow inside the frame, and it is popped straight away so it does
			// not affect later calls.
			_dc.PushClip(new RectangleGeometry(frame));
			_dc.DrawText(formatted, frame.TopLeft);
			_dc.Pop();
		}

		public void DrawTextOutlined(string text, TextAttributes attrs, Color color, FormatExtras extras, Rect frame) {
			DrawText(text, attrs, extras, frame);
		}
		
		public virtual void PushTransform(Transform tr) {
			_dc.PushTransform(tr);
		}

		public virtual void PushClip(Rect rect) {
			_dc.PushClip(new RectangleGeometry(rect));
		}

		public virtual void Pop() {
			_dc.Pop();
		}

		public virtual void StartPage(Size pageSize) {
			// The clip covers the page from the origin, for example 0,0 to 595,842 for a 595x842
			// size. Any pushes made after it must be popped before ClosePage.
			_dc.PushClip(new RectangleGeometry(new Rect(pageSize)));
		}
		public virtual void ClosePage() {
			_dc.Pop();
		}
	}
}
