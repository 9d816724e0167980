/*
 * Works out, for a rectangle being dragged, which snap guides to draw and how long they should be.
 * SetSnappingObjects first turns the other rectangles and pages into candidate points. FindBounds
 * then picks, for each of six edges or centers of the drag rectangle, the nearest candidate on the
 * matching axis and stores it in a shared two-point segment. Private helpers then extend that
 * segment over all aligned points, over the drag rectangle and by a fixed margin. Callers read the
 * result through the string indexer, and the boolean flags are settable state that ResetAll clears
 * together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rectangle = System.Drawing.Rectangle;

namespace FTM.UI.PublishModule.Views.Controls
{
    public class SnappingHelper
    {
        public bool WorksheetCenterX { get; set; }
        public bool WorksheetCenterY { get; set; }

        public bool Left { get; set; }
        public bool Right { get; set; }
        public bool Top { get; set; }
        public bool Bottom { get; set; }
        public bool CenterH { get; set; }
        public bool CenterV { get; set; }
        /// <summary>
        /// AnyX covers the flags for guides placed at an X position, and AnyY covers those placed
        /// at a Y position.
        /// </summary>
        public bool AnyX { get { return Left || Right || CenterV; } }
        public bool AnyY { get { return Top || Bottom || CenterH; } }
        public bool Any { get { return Left || Right || Top || Bottom || CenterH || CenterV; } }

        /// <summary>
        /// Eight points per rectangle, filled by SetSnappingObjects. FindBounds reads these arrays,
        /// so SetSnappingObjects must run before it.
        /// </summary>
        public Point[] searchPoints;
        /// <summary>
        /// Center points for the rectangles come first, then those for the pages.
        /// SetSnappingObjects creates this array and searchCenterVPoints with equal lengths, and
        /// AddScrollOffset relies on that.
        /// </summary>
        public Point[] searchCenterHPoints;
        public Point[] searchCenterVPoints;

        public string[] HorizontalBounds = new[] { "top", "centerh", "bottom" };
        public string[] VerticalBounds = new[] { "left", "centerv", "right" };
        public List<string> AllBounds = new List<string>() { "left", "right", "top", "bottom", "centerv", "centerh" };
        /// <summary>
        /// Static, so every SnappingHelper instance reads and overwrites the same six segments.
        /// Each value holds the low end at index 0 and the high end at index 1.
        /// </summary>
        private static Dictionary<string, Point[]> _bounds = new Dictionary<string, Point[]>() { { "left", new Point[2] }, { "right", new Point[2] }, { "top", new Point[2] }, { "bottom", new Point[2] }, { "centerv", new Point[2] }, { "centerh", new Point[2] } };

        /// <summary>
        /// Lower-cases the key, so "Left" and "left" reach the same segment; any name not in the
        /// dictionary throws KeyNotFoundException.
        /// </summary>
        public Point[] this[string bound]
        {
            get
            {
                bound = bound.ToLower();
                return _bounds[bound];
            }
        }

        /// <summary>
        /// Shifts every candidate point by offset in place. Point is a struct, so calling Offset on
        /// the indexed array element is what makes the change stick. The second loop uses one index
        /// for both center arrays.
        /// </summary>
        public void AddScrollOffset(Point offset)
        {
            for (int c = 0; c < searchPoints.Length; c++)
            {
                searchPoints[c].Offset(offset);
            }

            for (int h = 0; h < searchCenterHPoints.Length; h++)
            {
                searchCenterHPoints[h].Offset(offset);
                searchCenterVPoints[h].Offset(offset);
            }
        }

        public void ResetAll()
        {
            WorksheetCenterX = WorksheetCenterY = Left = Right = Top = Bottom = CenterH = CenterV = false;
        }

        /// <summary>
        /// Rebuilds all candidate arrays from scratch. For a rectangle at (10,20) sized 40x60,
        /// slots 0 to 5 hold (10,20), (50,20), (10,50), (50,50), (10,80) and (50,80), slot 6 holds
        /// (30,20) and slot 7 holds (30,80). Pages add only center points, never edge points.
        /// </summary>
        public void SetSnappingObjects(List<Rectangle> rects, List<Rectangle> pages)
        {
            searchPoints = new Point[(rects.Count * 8)];
            searchCenterHPoints = new Point[(rects.Count * 2) + (pages.Count * 2)];
            searchCenterVPoints = new Point[(rects.Count * 2) + (pages.Count * 2)];
            for (int c = 0; c < rects.Count; c++)
            {
                Rectangle rect = rects[c];
                int[] Ys = new int[] { rect.Top, rect.CenterY(), rect.Bottom };
                for (int y = 0; y < 3; y++)
                {
                    searchPoints[(8 * c) + (y * 2)] = new Point(rect.Left, Ys[y]);
                }
                for (int y = 0; y < 3; y++)
                {
                    searchPoints[(8 * c) + (y * 2) + 1] = new Point(rect.Right, Ys[y]);
                }
                searchPoints[(8 * c) + 6] = new Point(rect.CenterX(), rect.Top);
                searchPoints[(8 * c) + 7] = new Point(rect.CenterX(), rect.Bottom);

                searchCenterHPoints[(2 * c)] = new Point(rect.Left, rect.CenterY());
                searchCenterHPoints[(2 * c) + 1] = new Point(rect.Right, rect.CenterY());
                searchCenterVPoints[(2 * c)] = new Point(rect.CenterX(), rect.Top);
                searchCenterVPoints[(2 * c) + 1] = new Point(rect.CenterX(), rect.Bottom);
            }

            // Page points fill the center arrays from the end backward. With one rectangle and one
            // page, the page takes slots 3 and 2 after the rectangle's 0 and 1, and in the
            // vertical array its top point lands in the last slot.
            for (int c = 0; c < pages.Count; c++)
            {
                searchCenterVPoints[searchCenterVPoints.Length - (c * 2) - 1] = new Point(pages[c].CenterX(), pages[c].Top);
                searchCenterVPoints[searchCenterVPoints.Length - (c * 2) - 2] = new Point(pages[c].CenterX(), pages[c].Bottom);
                searchCenterHPoints[searchCenterHPoints.Length - (c * 2) - 1] = new Point(pages[c].Left, pages[c].CenterY());
                searchCenterHPoints[searchCenterHPoints.Length - (c * 2) - 2] = new Point(pages[c].Right, pages[c].CenterY());
            }
        }

        /// <summary>
        /// Needs at least one candidate point, because element 0 seeds every best match; with no
        /// rectangles and no pages the lists are empty and indexing element 0 throws. X matches are
        /// searched among edge points plus vertical-center points, and Y matches among edge points
        /// plus horizontal-center points.
        /// </summary>
        public void FindBounds(Rectangle drag)
        {
            List<Point> leftRightPoints = new List<Point>(searchPoints.Length + searchCenterVPoints.Length);
            List<Point> topBottomPoints = new List<Point>(searchPoints.Length + searchCenterHPoints.Length);
            leftRightPoints.AddRange(searchPoints);
            leftRightPoints.AddRange(searchCenterVPoints);

            topBottomPoints.AddRange(searchPoints);
            topBottomPoints.AddRange(searchCenterHPoints);

            // The three Point values are reused as distance pairs. left holds the left-edge X gap
            // and the top-edge Y gap, right holds the right-edge and bottom-edge gaps, and center
            // holds the two center gaps.
            Point left = new Point() { X = leftRightPoints[0].X.AbsDiff(drag.Left), Y = topBottomPoints[0].Y.AbsDiff(drag.Top) };
            Point right = new Point() { X = leftRightPoints[0].X.AbsDiff(drag.Right), Y = topBottomPoints[0].Y.AbsDiff(drag.Bottom) };
            Point center = new Point() { X = leftRightPoints[0].X.AbsDiff(drag.CenterX()), Y = topBottomPoints[0].Y.AbsDiff(drag.CenterY()) };
            this["left"][0] = _bounds["right"][0] = leftRightPoints[0];
            this["top"][0] = _bounds["bottom"][0] = _bounds["centerh"][0] = topBottomPoints[0];
            _bounds["centerv"][0] = leftRightPoints[0];
            //leftRightpoints
            for (int c = 1; c < leftRightPoints.Count; c++)
            {
                // The strict less-than keeps the earliest point on ties, so a later point at the
                // same distance never replaces it.
                Point p = leftRightPoints[c];
                int[] x = new int[] { p.X.AbsDiff(drag.Left), p.X.AbsDiff(drag.CenterX()), p.X.AbsDiff(drag.Right) };
                if (x[0] < left.X)
                {
                    left.X = x[0];
                    this["left"][0] = p;
                }
                if (x[1] < center.X)
                {
                    center.X = x[1];
                    _bounds["centerv"][0] = p;
                }
                if (x[2] < right.X)
                {
                    right.X = x[2];
                    _bounds["right"][0] = p;
                }
            }

            //topBottomPoints
            for (int c = 1; c < topBottomPoints.Count; c++)
            {
                // The same search on Y: here the X-less fields of left, center and right track
                // top, horizontal center and bottom.
                Point p = topBottomPoints[c];
                int[] y = new int[] { p.Y.AbsDiff(drag.Top), p.Y.AbsDiff(drag.CenterY()), p.Y.AbsDiff(drag.Bottom) };
                if (y[0] < left.Y)
                {
                    left.Y = y[0];
                    this["top"][0] = topBottomPoints[c];
                }
                if (y[1] < center.Y)
                {
                    center.Y = y[1];
                    _bounds["centerh"][0] = topBottomPoints[c];
                }
                if (y[2] < right.Y)
                {
                    right.Y = y[2];
                    this["bottom"][0] = topBottomPoints[c];
                }
            }

            // Collapses each segment to a single point at its chosen match before it is grown.
            // Without this, the high end left from the previous call would carry over into this
            // one.
            AllBounds.ForEach(bound =>
                {
                    this[bound][1] = this[bound][0];
                });

            // The order matters: segments first extend over aligned candidates, then over the drag
            // rectangle, then get the margin. Each step only widens a segment and never shrinks
            // it.
            FindLowAndHighPoints();
            ApplyBoundsShiftFromDrag(drag);
            AddOuterShiftToBounds();
        }

        /// <summary>
        /// Any candidate sharing a vertical guide's X extends that guide up or down. Likewise, any
        /// candidate sharing a horizontal guide's Y extends that guide left or right. Every point
        /// is tested against all three guides of its axis.
        /// </summary>
        private void FindLowAndHighPoints()
        {
            List<Point> leftRightPoints = new List<Point>(searchPoints.Length + searchCenterVPoints.Length);
            List<Point> topBottomPoints = new List<Point>(searchPoints.Length + searchCenterHPoints.Length);
            leftRightPoints.AddRange(searchPoints);
            leftRightPoints.AddRange(searchCenterVPoints);

            topBottomPoints.AddRange(searchPoints);
            topBottomPoints.AddRange(searchCenterHPoints);

            for (int p = 0; p < leftRightPoints.Count; p++)
            {
                foreach (var VB in VerticalBounds)
                {
                    this[VB].HandleEdges(leftRightPoints[p], Coords.Y);
                }
            }

            for (int p = 0; p < topBottomPoints.Count; p++)
            {
                foreach (var hB in HorizontalBounds)
                {
                    this[hB].HandleEdges(topBottomPoints[p], Coords.X);
                }
            }
        }

        /// <summary>
        /// Horizontal guides grow along X to span the drag's Left..Right, and vertical guides grow
        /// along Y to span its Top..Bottom, so each guide reaches the moving rectangle.
        /// </summary>
        private void ApplyBoundsShiftFromDrag(Rectangle drag)
        {
            foreach (var HB in HorizontalBounds)
            {
                this[HB].HandleEdges(drag, Coords.X);
            }
            foreach (var vB in VerticalBounds)
            {
                this[vB].HandleEdges(drag, Coords.Y);
            }
        }

        /// <summary>
        /// With the default of 20, both ends of every guide move out by 20, so a guide spanning
        /// 100..200 ends up at 80..220.
        /// </summary>
        private void AddOuterShiftToBounds(int shiftValue = 20)
        {
            foreach (var HB in HorizontalBounds)
            {
                this[HB].AddOuterShift(shiftValue, Coords.X);
            }
            foreach (var vB in VerticalBounds)
            {
                this[vB].AddOuterShift(shiftValue, Coords.Y);
            }
        }
    }
}
