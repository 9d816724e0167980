/*
 * Draws fan-chart bracket connectors that are all measured from one fixed point: the bottom-centre
 * of the root node, taken once in the constructor. A child with exactly two parents gets an arc
 * centred on that point. The arc is stored once per child key in allPagesGraphicsPaths, and short
 * tick lines are clipped into the current page's path. FindParentVector and FindChildVector pick
 * the edge midpoints of rotated boxes that lie nearest to and farthest from the fixed point, and
 * the tick helpers project those midpoints onto the arc radius. FanBracketFactory at the end
 * builds the other fan renderer, not this one.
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
    public class Fan180BracketRenderer : StraightLineCenterToCenterBracketRenderer
    {
        /// <summary>
        /// Fixed centre for all arcs and ticks: the root's horizontal centre at its bottom edge. It
        /// is set only in the constructor, so later changes to the root's bounds are not picked up.
        /// </summary>
        protected PointF rootNodeCenter;

        public Fan180BracketRenderer(PersonPRGraph personGraph, BaseChartOptions chartOptions)
            : base(personGraph, chartOptions)
        {
            rootNodeCenter = GraphicsUtils.RectangleCenter(personGraph.RootNode.Value.Bounds);
            // RectangleCenter gives the middle X and Y, and overwriting Y moves the point down to
            // the bottom edge; e.g. bounds (0,0,2,1) give (1,1).
            rootNodeCenter.Y = personGraph.RootNode.Value.Bounds.Bottom;
        }



        protected override void DrawChildToParentConnections(IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents)
        {
            // Only the two-parent case is drawn. With zero, one or more than two parents, nothing
            // is added for this child.
            if (personsParents.Count == 2)
            {
                //Draw the root node
                if (childNode == personGraph.RootNode)
                {
                    DrawRootNodeConnections(graphicsPath, childNode, personsParents);
                }
                else
                {
                    DrawNonRootConnections(graphicsPath, childNode, personsParents);
                }
            }
        }

        /// <summary>
        /// For the root, no child tick is drawn. Instead a vertical line runs from the fixed centre
        /// straight up to the arc.
        /// </summary>
        private void DrawRootNodeConnections(PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents)
        {
            var personParentTarRect = personsParents[0].Value.Bounds;
            float personParentAngle = CircleUtils.RadiansToDegrees(personsParents[0].Value.RadianRotationAngle);
            // Turns the parent's box and its rotation in degrees into the four corners of the
            // rotated box, which FindParentVector uses to find edge midpoints.
            FourPoints tarParentFourPoints = new FourPoints(GraphicsUtils.RectangleToTransformedPoints(personParentTarRect, personParentAngle));

            var personParent2TarRect = personsParents[1].Value.Bounds;
            personParentAngle = CircleUtils.RadiansToDegrees(personsParents[1].Value.RadianRotationAngle);
            FourPoints tarParent2FourPoints = new FourPoints(GraphicsUtils.RectangleToTransformedPoints(personParent2TarRect, personParentAngle));

            //Construct Fan rectangle
            var fanTarRect = GraphicsUtils.BoundingRectangle(tarParentFourPoints.Points);
            fanTarRect = RectangleF.Union(fanTarRect, GraphicsUtils.BoundingRectangle(tarParent2FourPoints.Points));
            // The root's own box is added unrotated. The union decides below whether anything here
            // lies on the current subdivision.
            fanTarRect = RectangleF.Union(fanTarRect, childNode.Value.Bounds);

            //Construct Right angle lines
            var parentVector = FindParentVector(tarParentFourPoints);
            var parentVector2 = FindParentVector(tarParent2FourPoints);
            var parentTick = FindParentTick(parentVector);
            var parent2Tick = FindParentTick(parentVector2);

            //find fanRadius:

            float fanRadius = LineUtils.Length(new LineF(rootNodeCenter, parentTick));
            var rootVector = FindRootNodeVector(fanRadius);


            var drawFanningRectangle = GraphicsUtils.GenerateRectangle(rootNodeCenter, fanRadius * 2, fanRadius * 2);
            float sweepAngle1 = CircleUtils.RadiansToDegrees(personsParents[0].Value.RadianRotationAngle);
            float sweepAngle2 = CircleUtils.RadiansToDegrees(personsParents[1].Value.RadianRotationAngle);
            // Rotation angles become arc angles by subtracting 90. E.g. parent rotations of 30°
            // and 150° give a start of −60° and a sweep of 120°.
            sweepAngle1 -= 90F; sweepAngle2 -= 90F;

            // The arc is created only the first time this child key is seen, so later calls for
            // the same child reuse it rather than adding a copy. It goes into the shared
            // dictionary, not into graphicsPath.
            if (!allPagesGraphicsPaths.ContainsKey(childNode.Value.Key))
            {
                PathBuffer gp = new PathBuffer();
                gp.StartFigure();
                gp.AddArc(drawFanningRectangle, sweepAngle1, sweepAngle2 - sweepAngle1);
                allPagesGraphicsPaths.Add(childNode.Value.Key, gp);
            }

            //Clip graphicsPaths.
            if (fanTarRect.IntersectsWith(subdivisionRect))
            {
                // One two-point array is refilled for each segment: the vertical root line first,
                // then each parent's tick.
                var linePoints = new PointF[2];
                linePoints[0] = rootNodeCenter;
                linePoints[1] = rootVector.Point;
                AddAndClipPoints(graphicsPath, linePoints);
                linePoints[0] = parentVector.Point;
                linePoints[1] = parentTick;
                AddAndClipPoints(graphicsPath, linePoints);
                linePoints[0] = parentVector2.Point;
                linePoints[1] = parent2Tick;
                AddAndClipPoints(graphicsPath, linePoints);
            }
        }

        //tarCenter -> rootNodeCenter is o rootNodeCenter + vector * length
        protected VectorF FindRootNodeVector(float radius)
        {
            // Builds a line of length 1 pointing straight up (Y decreases by 1), so radius divided
            // by that length is the parameter reaching radius units above the centre; e.g. radius
            // 3 from (5,8) gives (5,5).
            VectorF returnValue = new VectorF();

            PointF childTickTar = new PointF(rootNodeCenter.X, rootNodeCenter.Y - 1);
            LineF lineToChildTickTar = new LineF(rootNodeCenter, childTickTar);

            float lineSquaredLength = LineUtils.Length(lineToChildTickTar);

            PointF returnPoint;

            returnPoint = LineUtils.ParameterizedPoint(radius / lineSquaredLength, lineToChildTickTar);
            returnValue.Point = returnPoint;
            returnValue.Length = radius;
            return returnValue;
        }

        /// <summary>
        /// For a non-root child, the child's box is rotated too, and FindChildTick carries its
        /// outer edge midpoint out to the arc.
        /// </summary>
        private void DrawNonRootConnections(PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents)
        {
            var personTarRect = childNode.Value.Bounds;
            float personAngle = CircleUtils.RadiansToDegrees(childNode.Value.RadianRotationAngle);
            FourPoints tarFourPoints = new FourPoints(GraphicsUtils.RectangleToTransformedPoints(personTarRect, personAngle));

            var personParentTarRect = personsParents[0].Value.Bounds;
            float personParentAngle = CircleUtils.RadiansToDegrees(personsParents[0].Value.RadianRotationAngle);
            FourPoints tarParentFourPoints = new FourPoints(GraphicsUtils.RectangleToTransformedPoints(personParentTarRect, personParentAngle));

            var personParent2TarRect = personsParents[1].Value.Bounds;
            personParentAngle = CircleUtils.RadiansToDegrees(personsParents[1].Value.RadianRotationAngle);
            FourPoints tarParent2FourPoints = new FourPoints(GraphicsUtils.RectangleToTransformedPoints(personParent2TarRect, personParentAngle));

            //Construct Fan rectangle
            var fanTarRect = GraphicsUtils.BoundingRectangle(tarParentFourPoints.Points);
            fanTarRect = RectangleF.Union(fanTarRect, GraphicsUtils.BoundingRectangle(tarParent2FourPoints.Points));
            fanTarRect = RectangleF.Union(fanTarRect, GraphicsUtils.BoundingRectangle(tarFourPoints.Points));

            //Construct Right angle lines
            var childVector = FindChildVector(tarFourPoints);
            var parentVector = FindParentVector(tarParentFourPoints);
            var parent2Vector = FindParentVector(tarParent2FourPoints);
            var parentTick = FindParentTick(parentVector);
            var parent2Tick = FindParentTick(parent2Vector);

            //find fanRadius:
            float fanRadius = LineUtils.Length(new LineF(rootNodeCenter, parentTick));
            // The child tick lies on the line from the fixed centre through the child's farther
            // edge midpoint, at distance fanRadius from the centre.
            var childTick = FindChildTick(childVector, fanRadius);

            var drawFanningRectangle = GraphicsUtils.GenerateRectangle(rootNodeCenter, fanRadius * 2, fanRadius * 2);
            float sweepAngle1 = CircleUtils.RadiansToDegrees(personsParents[0].Value.RadianRotationAngle);
            float sweepAngle2 = CircleUtils.RadiansToDegrees(personsParents[1].Value.RadianRotationAngle);
            sweepAngle1 -= 90F; sweepAngle2 -= 90F;


            var linePoints = new PointF[2];
            if (!allPagesGraphicsPaths.ContainsKey(childNode.Value.Key))
            {
                PathBuffer gp = new PathBuffer();
                gp.StartFigure();
                gp.AddArc(drawFanningRectangle, sweepAngle1, sweepAngle2 - sweepAngle1);
                allPagesGraphicsPaths.Add(childNode.Value.Key, gp);
            }

            //Clip graphicsPaths.
            if (fanTarRect.IntersectsWith(subdivisionRect))
            {
                linePoints[0] = parentVector.Point;
                linePoints[1] = parentTick;
                AddAndClipPoints(graphicsPath, linePoints);
                linePoints[0] = parent2Vector.Point;
                linePoints[1] = parent2Tick;
                AddAndClipPoints(graphicsPath, linePoints);
                linePoints[0] = childVector.Point;
                linePoints[1] = childTick;
                AddAndClipPoints(graphicsPath, linePoints);
            }
        }
        /// <summary>
        /// Dividing radius by childVector.Length turns a distance into a parameter along the
        /// centre-to-child line. E.g. length 4 and radius 6 give 1.5, a point beyond the child's
        /// edge at distance 6 from the centre.
        /// </summary>
        protected PointF FindChildTick(VectorF childVector, float radius)
        {
            LineF lineToChildTickTar = new LineF(rootNodeCenter, childVector.Point);
            return LineUtils.ParameterizedPoint(radius / childVector.Length, lineToChildTickTar);
        }


        /// <summary>
        /// Steps a fixed 0.04 from the parent's near edge toward the fixed centre. Dividing by
        /// Length converts that distance to a parameter along the line; e.g. length 2 gives 0.02.
        /// </summary>
        protected PointF FindParentTick(VectorF parentVector)
        {
            LineF parentToCThirdVector = new LineF(parentVector.Point, rootNodeCenter);
            return LineUtils.ParameterizedPoint(.04F / parentVector.Length, parentToCThirdVector);
        }

        /// <summary>
        /// Takes the midpoints of edges A–D and B–C of the rotated box and returns the one nearer
        /// the fixed centre, together with its distance. On a tie, the second midpoint is chosen.
        /// </summary>
        protected VectorF FindParentVector(FourPoints parentFourPoints)
        {
            VectorF returnValue = new VectorF();

            LineF parentLine = new LineF(parentFourPoints.A, parentFourPoints.D);
            PointF parentPoint1 = LineUtils.ParameterizedPoint(.5F, parentLine);

            parentLine = new LineF(parentFourPoints.B, parentFourPoints.C);
            PointF parentPoint2 = LineUtils.ParameterizedPoint(.5F, parentLine);

            parentLine = new LineF(rootNodeCenter, parentPoint1);
            float parent1SqrLength = LineUtils.Length(parentLine);

            parentLine = new LineF(rootNodeCenter, parentPoint2);
            float parent2SqrLength = LineUtils.Length(parentLine);


            returnValue.Point = (parent1SqrLength < parent2SqrLength) ? parentPoint1 : parentPoint2;
            returnValue.Length = Math.Min(parent1SqrLength, parent2SqrLength);
            return returnValue;
        }

        /// <summary>
        /// Mirrors FindParentVector but keeps the midpoint farther from the centre and that larger
        /// distance. On a tie, the second midpoint is chosen.
        /// </summary>
        protected VectorF FindChildVector(FourPoints childFourPoints)
        {
            VectorF returnValue = new VectorF();

            LineF childLine = new LineF(childFourPoints.A, childFourPoints.D);
            PointF childPoint1 = LineUtils.ParameterizedPoint(.5F, childLine);

            childLine = new LineF(childFourPoints.B, childFourPoints.C);
            PointF childPoint2 = LineUtils.ParameterizedPoint(.5F, childLine);

            childLine = new LineF(rootNodeCenter, childPoint1);
            float child1SqrLength = LineUtils.Length(childLine);

            childLine = new LineF(rootNodeCenter, childPoint2);
            float child2SqrLength = LineUtils.Length(childLine);


            returnValue.Point = (child1SqrLength > child2SqrLength) ? childPoint1 : childPoint2;
            returnValue.Length = Math.Max(child1SqrLength, child2SqrLength);

            return returnValue;
        }
    }

    public class FanBracketFactory
    {
        /// <summary>
        /// Creates a FanBracketRenderer, not a Fan180BracketRenderer, and calls Setup on it before
        /// returning it.
        /// </summary>
        public static FanBracketRenderer Generate(PersonPRGraph personGraph, BaseChartOptions chartOptions)
        {
            FanBracketRenderer newRenderer = new FanBracketRenderer(personGraph, chartOptions);
            newRenderer.Setup();
            return newRenderer;
        }
    }
}
