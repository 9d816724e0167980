/*
 * Draws the connectors of a bow-tie chart, where a person's ancestors may sit on either side of
 * them, by reusing the horizontal bracket renderer and rerouting the ancestor lines.
 * DrawChildToParentConnections sends the root through DrawRootNodeConnections, which picks a side
 * for each parent on its own. Other children that are not root siblings go through
 * DrawConnectionsToAncestors, which picks one side for all of that child's parents.
 * AncestorsOnRight and AncestorsOnLeft are mirror images that build six-point paths, stepping
 * around the source box when a parent overlaps it horizontally. Siblings are joined by straight
 * center-to-center lines.
 */
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Views.Person;

using System;
using System.Drawing;
using System.Collections.Generic;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
    public class BowTieBracketRenderer : BasicHorizontalBracketRenderer
    {
        public BowTieBracketRenderer(PersonPRGraph personGraph, BaseChartOptions chartOptions)
            : base( personGraph, chartOptions )
        {
        }

        /// <summary>
        /// Parent rectangles are gathered first so both the root branch and the general branch can
        /// use them.
        /// </summary>
        protected override void DrawChildToParentConnections( IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents )
        {
            RectangleF fromRect = childNode.Value.Bounds;

            RectangleF[] parentRectRects = new RectangleF[personsParents.Count];
            for( int i = 0; i < personsParents.Count; i++ )
            {
                PRDirectedGraph<PersonView>.GraphNode parent = personsParents[i];
                parentRectRects[i] = parent.Value.Bounds;
            }

            IList<PRDirectedGraph<PersonView>.GraphNode> rootNodeSiblings = personGraph.RootNode.Siblings;

            // The root is checked first, so it always takes the per-parent route even if it also
            // appears among the root's siblings.
            if( childNode == personGraph.RootNode )
            {
                DrawRootNodeConnections( fromRect, parentRectRects, graphics, graphicsPath );
                return;
            }

            // Root siblings get no ancestor lines; every other child is routed as one group.
            if( rootNodeSiblings.Contains( childNode ) == false )
            {
                DrawConnectionsToAncestors( fromRect, parentRectRects, graphics, graphicsPath );
            }
        }

        protected void DrawRootNodeConnections( RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath )
        {
            // A one-element array lets each parent go through the group routines alone, so its
            // side is chosen from its own position.
            RectangleF[] currRects = new RectangleF[1];

            for( int i = 0; i < destinationRects.Length; i++ )
            {
                currRects[0] = destinationRects[i];
                // Ties count as right: a parent whose left edge equals the root's goes right. With
                // the root's left at 5, a parent at 8 goes right and one at 2 goes left.
                if( destinationRects[i].Left >= sourceRect.Left )
                {
                    AncestorsOnRight( sourceRect, currRects, graphics, graphicsPath );
                }
                else
                {
                    AncestorsOnLeft( sourceRect, currRects, graphics, graphicsPath );
                }
            }
        }

        protected override void DrawConnectionsToAncestors( RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath )
        {
            RectangleF union = destinationRects.UnionRectangles();
            // One side is chosen for the whole group from the union's left edge; parents split
            // across both sides all follow the union.
            if( union.Left >= sourceRect.Left )
            {
                AncestorsOnRight( sourceRect, destinationRects, graphics, graphicsPath );
            }
            else
            {
                AncestorsOnLeft( sourceRect, destinationRects, graphics, graphicsPath );
            }
        }

        /// <summary>
        /// Builds, for each parent, a six-point path from the source center to the parent center.
        /// It runs through a shared vertical at sharedRange, just left of the parents, and stays
        /// within spaceOverflow of the source center's height before its final run. Points 2 and 3
        /// can coincide, which keeps the point count fixed at six.
        /// </summary>
        protected void AncestorsOnRight( RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath )
        {
            RectangleF union = destinationRects.UnionRectangles();

            // Shared vertical run spacingOffset.Width left of the leftmost parent.
            float sharedRange = union.Left - spacingOffset.Width;
            // Just beyond the source's right edge, used to leave the box before turning when a
            // parent overlaps it.
            float sourceMidRange = sourceRect.Right + spacingOffset.Width;
            // Half the source height plus a gap: moving this far from the source center clears the
            // box's top or bottom by spacingOffset.Height. A source spanning y 10 to 12 with a
            // height spacing of 0.25 gives 1.25.
            float spaceOverflow = (sourceRect.Height / 2.0f) + spacingOffset.Height;

            PointF[] sourcePoints = new PointF[6];

            PointF sourceCenter = new PointF( sourceRect.X + sourceRect.Width / 2.0f, sourceRect.Y + sourceRect.Height / 2.0f );

            for( int i = 0; i < destinationRects.Length; i++ )
            {
                RectangleF r = destinationRects[i];
                PointF destCenter = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

                sourcePoints[0] = sourceCenter;
                // The parent's left edge lies before the source's right edge, so a straight
                // horizontal run would cross the source box.
                if( ( sourceRect.Right > r.Left ) )    //target is under source
                {
                    sourcePoints[1] = new PointF( sourceMidRange, sourceCenter.Y );
                    // Step up when the parent lies wholly above the source, else down; with the
                    // example above, up gives y 9.75, just above the top edge at 10.
                    if( r.Bottom < sourceRect.Top )
                    {
                        sourcePoints[2] = new PointF( sourceMidRange, sourceCenter.Y - spaceOverflow );
                    }
                    else
                    {
                        sourcePoints[2] = new PointF( sourceMidRange, sourceCenter.Y + spaceOverflow );
                    }
                    // Cross horizontally at the stepped height to the shared run, clear of the
                    // source box.
                    sourcePoints[3] = new PointF( sharedRange, sourcePoints[2].Y );
                }
                else  //target is to the right or left of source
                {
                    // No overlap, so the path can run straight from the source center to the
                    // shared vertical.
                    sourcePoints[1] = new PointF( sharedRange, sourceCenter.Y );

                    float yValue = destCenter.Y;
                    // Clamps the turn height toward the parent but within spaceOverflow of the
                    // source center. With the source center at 11, an overflow of 1.25 and a
                    // parent center at 4, this gives 9.75, while a parent center at 10.5 keeps
                    // 10.5.
                    if( r.Bottom < sourceRect.Top )
                    {
                        yValue = Math.Max( sourceCenter.Y - spaceOverflow, yValue );
                    }
                    else
                    {
                        yValue = Math.Min( sourceCenter.Y + spaceOverflow, yValue );
                    }
                    sourcePoints[2] = new PointF( sharedRange, yValue );
                    // Repeats point 2, so this branch also fills all six slots.
                    sourcePoints[3] = new PointF( sharedRange, sourcePoints[2].Y );
                }

                // The last two points drop along the shared run to the parent's height and then go
                // across to its center.
                sourcePoints[4] = new PointF( sharedRange, destCenter.Y );
                sourcePoints[5] = destCenter;

                // Culls on the path's own bounds, widened by the pen size.
                RectangleF boundRect = sourcePoints.BoundingRectangle();
                boundRect.Inflate( penSizeInInches, penSizeInInches );

                if( boundRect.IntersectsWith( subdivisionRect ) )
                {
                    AddAndClipPoints( graphicsPath, sourcePoints );
                }
            }
        }

        /// <summary>
        /// Mirror of AncestorsOnRight for parents on the source's left. The shared run lies right
        /// of the parents, the step-out point left of the source, and the overlap test compares the
        /// source's left edge with each parent's right edge.
        /// </summary>
        protected void AncestorsOnLeft( RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath )
        {
            RectangleF union = destinationRects.UnionRectangles();

            // Shared vertical run spacingOffset.Width right of the rightmost parent.
            float sharedRange = union.Right + spacingOffset.Width;
            float sourceMidRange = sourceRect.Left - spacingOffset.Width;
            float spaceOverflow = ( sourceRect.Height / 2.0f ) + spacingOffset.Height;

            PointF[] sourcePoints = new PointF[6];

            PointF sourceCenter = new PointF( sourceRect.X + sourceRect.Width / 2.0f, sourceRect.Y + sourceRect.Height / 2.0f );

            for( int i = 0; i < destinationRects.Length; i++ )
            {
                RectangleF r = destinationRects[i];
                PointF destCenter = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

                sourcePoints[0] = sourceCenter;
                // The parent's right edge lies past the source's left edge, so a straight run
                // would cross the source box; the path steps out above or below it first.
                if( sourceRect.Left < r.Right )
                {
                    sourcePoints[1] = new PointF( sourceMidRange, sourceCenter.Y );
                    if( r.Bottom < sourceRect.Top )
                    {
                        sourcePoints[2] = new PointF( sourceMidRange, sourceCenter.Y - spaceOverflow );
                    }
                    else
                    {
                        sourcePoints[2] = new PointF( sourceMidRange, sourceCenter.Y + spaceOverflow );
                    }
                    sourcePoints[3] = new PointF( sharedRange, sourcePoints[2].Y );
                }
                else  //target is to the right or left of source
                {
                    sourcePoints[1] = new PointF( sharedRange, sourceCenter.Y );

                    float yValue = destCenter.Y;
                    if( r.Bottom < sourceRect.Top )
                    {
                        yValue = Math.Max( sourceCenter.Y - spaceOverflow, yValue );
                    }
                    else
                    {
                        yValue = Math.Min( sourceCenter.Y + spaceOverflow, yValue );
                    }
                    sourcePoints[2] = new PointF( sharedRange, yValue );
                    sourcePoints[3] = new PointF( sharedRange, sourcePoints[2].Y );
                }

                sourcePoints[4] = new PointF( sharedRange, destCenter.Y );
                sourcePoints[5] = destCenter;

                RectangleF boundRect = sourcePoints.BoundingRectangle();
                boundRect.Inflate( penSizeInInches, penSizeInInches );

                if( boundRect.IntersectsWith( subdivisionRect ) )
                {
                    AddAndClipPoints( graphicsPath, sourcePoints );
                }
            }
        }

        protected override void DrawConnectionsToDescendants( RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath, bool mainOrientationOverride )
        {
        }

        /// <summary>
        /// Joins the node to each sibling with one straight segment between centers; unlike the
        /// base class, the node itself is not part of rects.
        /// </summary>
        protected override void DrawSiblingConnections(PRDirectedGraph<PersonView>.GraphNode graphNode, IChartRenderer graphics, PathBuffer graphicsPath )
        {
            RectangleF[] rects = new RectangleF[graphNode.SiblingCount];

            IList<PRDirectedGraph<PersonView>.GraphNode> siblingNodes = graphNode.Siblings;
            for( int i = 0; i < rects.Length; i++ )
            {
                rects[i] = siblingNodes[i].Value.Bounds;
            }

            RectangleF r = graphNode.Value.Bounds;

            PointF sourcePoint = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

            // Point 0 stays the node's center; only point 1 changes per sibling.
            PointF[] points = new PointF[2];
            points[0] = sourcePoint;

            for( int i = 0; i < rects.Length; i++ )
            {
                r = rects[i];

                PointF destPoint = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );
                points[1] = destPoint;

                // Culls each segment on its bounds, widened by the pen size.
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
