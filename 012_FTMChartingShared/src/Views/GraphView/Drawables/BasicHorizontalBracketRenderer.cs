/*
 * Draws the connector lines of a horizontally laid-out person chart as right-angled brackets,
 * reusing the vertical bracket renderer and overriding only how each kind of line is routed. Each
 * bracket method computes one shared x coordinate just beside a group of person boxes and runs
 * every line from a box center to that x, along it, and on to the other center. Before a line's
 * points go to AddAndClipPoints on the caller's PathBuffer, it is culled against the inherited
 * subdivisionRect. The spacingOffset floor set in the constructor sets the gap between the boxes
 * and the vertical runs, and sibling brackets are drawn only when the root has siblings.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
    public class BasicHorizontalBracketRenderer : BasicVerticalBracketRenderer
    {
        public BasicHorizontalBracketRenderer( PersonPRGraph personGraph, BaseChartOptions chartOptions )
            :base(personGraph, chartOptions)
        {
            // Floors both spacing components at 0.03125 after the base constructor has set them;
            // for example a width of 0.01 becomes 0.03125 while 0.1 is kept. With a zero gap the
            // vertical run of a bracket would lie on the edge of the boxes it joins.
            spacingOffset.Width = Math.Max( spacingOffset.Width, 0.03125f );
            spacingOffset.Height = Math.Max( spacingOffset.Height, 0.03125f );
        }

        /// <summary>
        /// Returns true exactly when the root node's SiblingCount is not zero.
        /// </summary>
        protected override bool ShouldDrawSiblingConnections()
        {
            bool draw = false;
            if( personGraph.RootNode.SiblingCount != 0 )
            {
                draw = true;
            }
            return draw;
        }

        protected override void DrawChildToParentConnections( IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents )
        {
            // Root siblings start no ancestor lines here; any other child gets one line to each of
            // its parents.
            if( personGraph.RootNode.Siblings.Contains( childNode ) == false )
            {
                RectangleF fromRect = childNode.Value.Bounds;

                // One rectangle per parent, in the order of personsParents.
                RectangleF[] parentRectRects = new RectangleF[personsParents.Count];
                for( int i = 0; i < personsParents.Count; i++ )
                {
                    PRDirectedGraph<PersonView>.GraphNode parent = personsParents[i];
                    parentRectRects[i] = parent.Value.Bounds;
                }

                DrawConnectionsToAncestors( fromRect, parentRectRects, graphics, graphicsPath );
            }
        }

        protected override void DrawConnectionsToAncestors( RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath )
        {
            RectangleF union = destinationRects.UnionRectangles();

            // The vertical run sits spacingOffset.Width left of the leftmost parent and is shared
            // by every line from this child; parents starting at x 5 with a width spacing of 0.25
            // give x 4.75.
            float sharedRange = union.Left - spacingOffset.Width;

            // The same four-slot array is refilled for each parent, giving the path child center,
            // out to the shared x, along it to the parent's height, then the parent center.
            PointF[] sourcePoints = new PointF[4];

            PointF sourceCenter = new PointF( sourceRect.X + sourceRect.Width / 2.0f, sourceRect.Y + sourceRect.Height / 2.0f );

            for( int i = 0; i < destinationRects.Length; i++ )
            {
                RectangleF r = destinationRects[i];

                RectangleF union2 = RectangleF.Union( sourceRect, r );
                // A line is kept when the combined bounds of the child and this parent touch the
                // current subdivision; unlike the other methods in this class, no pen-width
                // inflation is added here.
                if( union2.IntersectsWith( subdivisionRect ) )
                {
                    PointF destCenter = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

                    sourcePoints[0] = sourceCenter;
                    sourcePoints[1] = new PointF( sharedRange, sourceCenter.Y );
                    sourcePoints[2] = new PointF( sharedRange, destCenter.Y );
                    sourcePoints[3] = destCenter;

                    AddAndClipPoints( graphicsPath, sourcePoints );
                }
            }
        }

		/// <summary>
		/// Draws a spouse link as two parallel elbow strokes, horizontal from the start point's
		/// height and then vertical to the end point, each nudged off the true line in opposite
		/// directions.
		/// </summary>
		protected override void DrawSpouseConnections( IChartRenderer graphics, PathBuffer graphicsPath, PointF startPoint, PointF endPoint )
		{
			// Each stroke is moved 0.5 / 32 = 0.015625 off the center line, so the two strokes end
			// up 0.03125 apart.
			const float offset = 0.5f / 32.0f;
			float yOffset = offset;

			PointF[] points = new PointF[3];

			// The sign of yOffset keeps each stroke on one side of the elbow so the two never
			// cross. For start (0,0) and end (2,1) it stays positive: the first stroke runs at y
			// 0.015625 and turns down at x 1.984375, inside the corner, while the second runs at y
			// -0.015625 and x 2.015625, outside it. For start (2,0) and end (0,1) the sign flips,
			// so both strokes again keep to their own side.
			if( startPoint.Y < endPoint.Y )
			{
				if( startPoint.X > endPoint.X )
				{
					yOffset *= -1.0f;
				}
			}
			else
			{
				if( startPoint.X < endPoint.X )
				{
					yOffset *= -1.0f;
				}
			}

			// First stroke, shifted left by offset and down by yOffset.
			points[0] = new PointF( startPoint.X - offset, startPoint.Y + yOffset );
			points[1] = new PointF( endPoint.X - offset, startPoint.Y + yOffset );
			points[2] = new PointF( endPoint.X - offset, endPoint.Y + yOffset );
			AddAndClipPoints( graphicsPath, points );

			// Second stroke, shifted by exactly the opposite amounts.
			points[0] = new PointF( startPoint.X + offset, startPoint.Y - yOffset );
			points[1] = new PointF( endPoint.X + offset, startPoint.Y - yOffset );
			points[2] = new PointF( endPoint.X + offset, endPoint.Y - yOffset );
			AddAndClipPoints( graphicsPath, points );
		}

        protected override void DrawConnectionsToDescendants( RectangleF sourceRect, RectangleF[] destinationRects,  IChartRenderer graphics, PathBuffer graphicsPath, bool mainOrientationOverride )
        {
            RectangleF unionRect = destinationRects.UnionRectangles();

            // By default the shared vertical run lies right of the children, which suits a source
            // on their right side.
            float sharedRange = unionRect.Right + spacingOffset.Width;
            // When the source ends before the children begin, the run moves to their left side
            // instead; a source spanning x 0 to 1 with children starting at 3 and a spacing of
            // 0.25 puts the run at 2.75.
            if( sourceRect.Right < unionRect.Left )
            {
                sharedRange = unionRect.Left - spacingOffset.Width;
            }

            PointF[] sourcePoints = new PointF[4];

            PointF sourceCenter = new PointF( sourceRect.X + sourceRect.Width / 2.0f, sourceRect.Y + sourceRect.Height / 2.0f );

            for( int i = 0; i < destinationRects.Length; i++ )
            {
                RectangleF r = destinationRects[i];
                PointF destCenter = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

                // Each path starts at the child center and ends at the source center, so all
                // children meet the source along one shared vertical.
                sourcePoints[0] = destCenter;
                sourcePoints[1] = new PointF( sharedRange, destCenter.Y );
                sourcePoints[2] = new PointF( sharedRange, sourceCenter.Y );
                sourcePoints[3] = new PointF( sourceCenter.X, sourceCenter.Y );

                // The line's own bounds, widened by the pen size on every side, decide the cull,
                // so a stroke whose edge just reaches the subdivision is still added.
                RectangleF boundRect = sourcePoints.BoundingRectangle();
                boundRect.Inflate( penSizeInInches, penSizeInInches );

                if( boundRect.IntersectsWith( subdivisionRect ) )
                {
                    AddAndClipPoints( graphicsPath, sourcePoints );
                }
            }
        }

        protected override void DrawSiblingConnections( PRDirectedGraph<PersonView>.GraphNode graphNode, IChartRenderer graphics, PathBuffer graphicsPath )
        {

            RectangleF rootRect = graphNode.Value.Bounds;

            // Slot 0 holds the node itself and slots 1 to SiblingCount hold its siblings, so the
            // union below covers the whole group; two siblings give three rectangles.
            RectangleF[] rects = new RectangleF[graphNode.SiblingCount + 1];
            rects[0] = rootRect;

            IList<PRDirectedGraph<PersonView>.GraphNode> siblingNodes = graphNode.Siblings;
            for( int i = 1; i < rects.Length; i++ )
            {
                rects[i] = siblingNodes[i - 1].Value.Bounds;
            }

            RectangleF unionRect = rects.UnionRectangles();

            // The sibling bracket's vertical run lies spacingOffset.Width right of the whole
            // group.
            float sharedXValue = unionRect.Right + spacingOffset.Width;

            PointF[] points = new PointF[4];

            PointF sourcePoint = new PointF( rootRect.X + rootRect.Width / 2.0f, rootRect.Y + rootRect.Height / 2.0f );

            // Starts at 1 so only siblings get a line, each running from its center out to the
            // shared x, along it, and into the node's center.
            for( int i = 1; i < rects.Length; i++ )
            {
                RectangleF r = rects[i];
                PointF destPoint = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

                points[0] = destPoint;
                points[1] = new PointF( sharedXValue, destPoint.Y );
                points[2] = new PointF( sharedXValue, sourcePoint.Y );
                points[3] = sourcePoint;

                RectangleF boundingRect = points.BoundingRectangle();
                boundingRect.Inflate( penSizeInInches, penSizeInInches );

                if( boundingRect.IntersectsWith( subdivisionRect ) )
                {
                    AddAndClipPoints( graphicsPath, points );
                }
            }
        }
    }
}
