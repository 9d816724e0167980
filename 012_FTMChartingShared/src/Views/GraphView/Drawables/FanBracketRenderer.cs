/*
 * Draws fan-chart connectors around the graph origin, linking each child separately to every
 * parent. Each link is an arc centred on the origin plus two radial ticks, one from each box
 * centre to the arc. The origin is read in the constructor and re-read in SetupGraphicsPaths
 * before the base setup runs. Angles come from atan2 of the centres relative to the origin. A
 * child centred on the origin gets another point from FindChildPoint so that its angle is defined.
 * The file also holds a factory for the straight-line renderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
    public class FanBracketRenderer : StraightLineCenterToCenterBracketRenderer
    {
        protected PointF graphOrigin;

        public FanBracketRenderer(PersonPRGraph personGraph, BaseChartOptions chartOptions)
            : base(personGraph, chartOptions)
        {
            var r = personGraph.RootNode.Value.Bounds;

            graphOrigin = personGraph.GraphOrigin;
        }

        protected override void SetupGraphicsPaths(DrawableEventArgs eventArgs)
        {
            // Re-read before calling the base, so the base setup works with the graph's current
            // origin rather than the value from construction.
            graphOrigin = personGraph.GraphOrigin;
            base.SetupGraphicsPaths(eventArgs);
        }

        protected override void DrawChildToParentConnections(IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents)
        {
            if (personsParents.Count > 0)
            {
                foreach (PRDirectedGraph<PersonView>.GraphNode parent in personsParents)
                {
                    DrawChildToParentConnections(graphics, graphicsPath, childNode, parent);
                }
            }
        }
        private void DrawChildToParentConnections(IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, PRDirectedGraph<PersonView>.GraphNode parent)
        {
            // Half the horizontal node spacing. Added to half the parent's width, it sets how far
            // inward from the parent's centre the arc passes.
            float padding = personGraph.ChartOptions.NodeSpacing.Width / 2.0F;

            var childTarRect = childNode.Value.GetRenderedBounds();
            var parentTarRect = parent.Value.GetRenderedBounds();

            RectangleF coloredRectangle = RectangleF.Union(childTarRect, parentTarRect);

            PointF childCenter = GraphicsUtils.RectangleCenter(childTarRect);
            PointF parentCenter = GraphicsUtils.RectangleCenter(parentTarRect);

            LineF lineToChild = new LineF(graphOrigin, childCenter);
            LineF lineToParent = new LineF(graphOrigin, parentCenter);

            float parentRadius = parent.Value.Bounds.Width / 2.0F;

            var transformedChildCenter = new PointF((childCenter.X - graphOrigin.X), (childCenter.Y - graphOrigin.Y));
            var transformedParentCenter = new PointF((parentCenter.X - graphOrigin.X), (parentCenter.Y - graphOrigin.Y));


            var transformedChildRounded = GraphicsUtils.RoundPointF(transformedChildCenter, 1);
            // A child centre that rounds to the origin has no usable direction (atan2 of 0,0).
            // FindChildPoint supplies another point, the child line is rebuilt toward it, and the
            // point is shifted back to origin-relative coordinates.
            if (transformedChildRounded.X == 0 && transformedChildRounded.Y == 0)
            {
                transformedChildCenter = FindChildPoint(childNode);
                lineToChild = new LineF(graphOrigin, transformedChildCenter);
                transformedChildCenter.X -= graphOrigin.X;
                transformedChildCenter.Y -= graphOrigin.Y;

            }

            float childAngle = (float)Math.Atan2(transformedChildCenter.Y, transformedChildCenter.X);
            float parentAngle = (float)Math.Atan2(transformedParentCenter.Y, transformedParentCenter.X);
            childAngle = childAngle * 180F / (float)Math.PI;
            parentAngle = parentAngle * 180F / (float)Math.PI;
            // Angles are rounded to two decimals and negatives shifted by 360, so both end up in
            // the range [0, 360).
            childAngle = (float)Math.Round(childAngle, 2);
            parentAngle = (float)Math.Round(parentAngle, 2);



            if (childAngle < 0F)
            {
                childAngle += 360F;
            }
            if (parentAngle < 0F)
            {
                parentAngle += 360F;
            }
            // Moves back from the parent's centre toward the origin by half the parent's width
            // plus padding. That point's distance from the origin becomes the arc radius.
            PointF parentTick = LineUtils.FindPoint(lineToParent, (parentRadius + padding) * -1);

            float parentTickLength = LineUtils.Length(new LineF(graphOrigin, parentTick));
            float childLength = LineUtils.Length(lineToChild);

            // Offsets the child line by the difference between the two lengths, so the child tick
            // ends at the same distance from the origin as the parent tick; e.g. a child at 2 and
            // a tick at 5 extend the line by 3.
            PointF childTick = LineUtils.FindPoint(lineToChild, parentTickLength - childLength);

            RectangleF drawFanningRectangle = GraphicsUtils.GenerateRectangle(graphOrigin, parentTickLength * 2, parentTickLength * 2);
            float sweepAngle1 = Math.Min(childAngle, parentAngle);
            float sweepAngle2 = Math.Max(childAngle, parentAngle);

            float startAngle = sweepAngle1;
            float sweepAngle;
            sweepAngle = sweepAngle2 - sweepAngle1;
            // Keeps the arc on the shorter side of the circle. E.g. angles 350 and 10 give a start
            // of 10 and a sweep of 340, which becomes −(360 − 350 + 10) = −20, so the arc runs
            // backward from 10° to 350°.
            if (sweepAngle > 180)
            {
                sweepAngle = 360 - sweepAngle2 + sweepAngle1;
                sweepAngle *= -1;
            }

            PointF[] linePoints = new PointF[2];

            // The arc and the ticks are tested separately. The arc needs its circle's box to touch
            // the subdivision; the ticks need either the two person boxes or that circle box to
            // touch it.
            if (drawFanningRectangle.IntersectsWith(subdivisionRect))
            {
                graphicsPath.StartFigure();
                graphicsPath.AddArc(drawFanningRectangle, startAngle, sweepAngle);
            }

            if (coloredRectangle.IntersectsWith(subdivisionRect) || drawFanningRectangle.IntersectsWith(subdivisionRect))
            {
                linePoints[0] = parentCenter;
                linePoints[1] = parentTick;
                AddAndClipPoints(graphicsPath, linePoints);
                linePoints[0] = childCenter;
                linePoints[1] = childTick;
                AddAndClipPoints(graphicsPath, linePoints);
            }


        }

        /// <summary>
        /// Returns, in absolute coordinates, the point FindMidPointBetweenNodes gives for the
        /// child's first parent and, when there are two or more, its second. The caller subtracts
        /// the origin afterwards.
        /// </summary>
        private PointF FindChildPoint(PRDirectedGraph<PersonView>.GraphNode child)
        {
            PointF childPoint = new PointF();

            PRDirectedGraph<PersonView>.GraphNode parentNode2 = null;
            var parentNode1 = child.Parents[0];
            if (child.ParentCount >= 2)
            {
                parentNode2 = child.Parents[1];
            }

            childPoint = PersonPRGraph.FindMidPointBetweenNodes(parentNode1, parentNode2);

            // For the root, if that point equals its rendered centre to two decimals, the angle
            // would stay undefined. X is therefore moved to the box's left edge to give it a
            // direction.
            if (child == personGraph.RootNode)
            {
                var r = child.Value.GetRenderedBounds();
                var center = GraphicsUtils.RectangleCenter(r);

                center = GraphicsUtils.RoundPointF(center, 2);

                var childPointRounded = GraphicsUtils.RoundPointF(childPoint, 2);
                if (center.Equals(childPointRounded))
                {
                    childPoint.X = r.X;
                }
            }

            return childPoint;
        }

    }

    public class StraightLineCenterToCenterBracketFactory
    {
        /// <summary>
        /// Builds a StraightLineCenterToCenterBracketRenderer and calls Setup before returning it,
        /// exactly as StraightLineGraphRendererFactory does.
        /// </summary>
        public static StraightLineCenterToCenterBracketRenderer Generate(PersonPRGraph personGraph, BaseChartOptions chartOptions)
        {
            StraightLineCenterToCenterBracketRenderer newRenderer = new StraightLineCenterToCenterBracketRenderer(personGraph, chartOptions);
            newRenderer.Setup();
            return newRenderer;
        }
    }
}
