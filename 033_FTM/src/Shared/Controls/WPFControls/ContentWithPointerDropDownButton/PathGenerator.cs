/*
 * Builds the outline of a rounded rectangle with a triangular pointer on one side as a single
 * PathGeometry. The figure starts at (0, CornerRadius) and runs clockwise, alternating the four
 * corner arcs from CreateSkeletonArcs with the four sides from GetSkeletonRibs. The side named by
 * CornerPlacement is replaced by a polyline that juts out to the pointer tip. BorderOffset shifts
 * the whole figure through a transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;

namespace FTM.Shared.Controls.WPFControls.ContentWithPointerDropDownButton
{
    internal class PathGenerator
    {
        public double Height { get; set; }

        public double Width { get; set; }

        public double CornerRadius { get; set; }

        public PlacementMode CornerPlacement { get; set; }

        public double StrokeThickness { get; private set; }

        public Point BorderOffset { get; set; }

        public double PointerOffset { get; set; }

        public double PointerSize { get; set; }

        public PathGenerator(double width, double height, Point borderOffset, double pointerSize, double pointerOffset,
            double strokeThickness, double cornerRadius, PlacementMode cornerPlacement)
        {
            Height = height;
            Width = width;
            StrokeThickness = strokeThickness;
            CornerRadius = cornerRadius;
            CornerPlacement = cornerPlacement;
            BorderOffset = borderOffset;
            PointerSize = pointerSize;
            PointerOffset = pointerOffset;
        }

        public Geometry GetGeometry()
        {
            var geometry = new PathGeometry();

            // Applying the offset as a transform keeps all point arithmetic relative to (0,0).
            geometry.Transform = new TranslateTransform(BorderOffset.X, BorderOffset.Y);

            geometry.Figures.Add(GetSkeletonFigure());

            return geometry;
        }

        private PathFigure GetSkeletonFigure()
        {
            var ribs = GetSkeletonRibs();

            var arcs = CreateSkeletonArcs();

            var pathSegment = new PathSegmentCollection();

            // Interleaves arc i with rib i: top-left arc, top side, top-right arc, right side, and
            // so on, ending back at the start point. Both lists hold four items.
            for (int i = 0; i < arcs.Count() || i < ribs.Count(); i++)
            {
                pathSegment.Add(arcs[i]);
                pathSegment.Add(ribs[i]);
            }


            // false leaves the figure unclosed; the final left side already returns to (0,
            // CornerRadius).
            return new PathFigure(new Point(0, CornerRadius), pathSegment, false);
        }

        private List<PathSegment> GetSkeletonRibs()
        {
            var half = PointerSize / 2;

            var points = new List<Point>();

            var dic = CreateSkeletonDictionary();

            // Clamps the pointer centre so its base stays clear of the corner arcs. Example: Width
            // 100, CornerRadius 5, PointerSize 10 and PointerOffset 200 give min(200, 90) = 90,
            // then max(10, 90) = 90, so the base spans 85 to 95. When a side is too short for both
            // bounds, the lower bound wins.
            var point = Math.Max(CornerRadius + half, Math.Min(PointerOffset, Width - CornerRadius - half));

            // Applies the same clamp along the vertical sides, used for Left and Right.
            var height = Math.Max(CornerRadius + half, Math.Min(PointerOffset, Height - CornerRadius - half));


            switch (CornerPlacement)
            {
                // Points follow each side's clockwise direction. The bottom runs right to left and
                // the left side runs bottom to top, so their base points appear reversed. Each
                // list ends at the side's normal end point so the next arc starts in place.
                case PlacementMode.Bottom:
                    points.Add(new Point(point + half, Height));
                    points.Add(new Point(point, Height + PointerSize));
                    points.Add(new Point(point - half, Height));
                    points.Add(new Point(CornerRadius, Height));
                    break;

                case PlacementMode.Right:
                    points.Add(new Point(Width, height - half));
                    points.Add(new Point(Width + PointerSize, height));
                    points.Add(new Point(Width, height + half));
                    points.Add(new Point(Width, Height - CornerRadius));
                    break;

                case PlacementMode.Left:
                    points.Add(new Point(0, height + half));
                    points.Add(new Point(-PointerSize, height));
                    points.Add(new Point(0, height - half));
                    points.Add(new Point(0, CornerRadius));
                    break;

                case PlacementMode.Top:
                    points.Add(new Point(point - half, 0));
                    points.Add(new Point(point, -PointerSize));
                    points.Add(new Point(point + half, 0));
                    points.Add(new Point(Width - CornerRadius, 0));
                    break;

                // Any other placement leaves all four sides straight.
                default:
                    return dic.Select(x => x.Value).ToList();
            }

            // Replaces the straight side in place. The dictionary is enumerated in insertion order
            // (Top, Right, Bottom, Left), which matches the arc order.
            dic[CornerPlacement] = new PolyLineSegment(points, true);

            return dic.Select(x => x.Value).ToList();
        }

        private Dictionary<PlacementMode, PathSegment> CreateSkeletonDictionary()
        {
            return new Dictionary<PlacementMode, PathSegment>
                                                {
                                                    {
                                                        PlacementMode.Top,
                                                        new LineSegment(new Point(Width - CornerRadius, 0), true)
                                                        },
                                                               {
                                                        PlacementMode.Right,
                                                        new LineSegment(new Point(Width, Height - CornerRadius), true)
                                                        },
                                                               {
                                                        PlacementMode.Bottom,
                                                        new LineSegment(new Point(CornerRadius, Height), true)
                                                        },
                                                               {
                                                        PlacementMode.Left,
                                                        new LineSegment(new Point(0, CornerRadius), true)
                                                        }
                                                    };
        }

        /// <summary>
        /// Quarter circles of radius CornerRadius, swept clockwise, each ending where the next side
        /// begins.
        /// </summary>
        private List<ArcSegment> CreateSkeletonArcs()
        {
            var size = new Size(CornerRadius, CornerRadius);

            return new List<ArcSegment>
                                 {
                                     new ArcSegment(new Point(CornerRadius, 0), size, 90, false, SweepDirection.Clockwise,
                                                    true),
                                     new ArcSegment(new Point(Width, CornerRadius), size, 90, false, SweepDirection.Clockwise,
                                                    true),
                                     new ArcSegment(new Point(Width - CornerRadius, Height), size, 90, false,
                                                    SweepDirection.Clockwise, true),
                                     new ArcSegment(new Point(0, Height - CornerRadius), size, 90, false, SweepDirection.Clockwise,
                                                    true)
                                 };
        }
    }
}
