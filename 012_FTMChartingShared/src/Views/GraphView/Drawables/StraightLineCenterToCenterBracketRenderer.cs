/*
 * Draws ancestor connections as straight lines between box centres while keeping them off the
 * person boxes. SetupClipRegions builds one region for each subdivision index inside the page clip
 * rectangle: the subdivision minus the area of each shown node. Unrotated nodes are cut out with
 * the rectangle from GenerateClipRegion, and rotated nodes with their rendered outline. Sibling
 * connections are drawn only when the root has siblings.
 */
using System;
using System.Drawing;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
    public class StraightLineCenterToCenterBracketRenderer : BasicVerticalBracketRenderer
    {
        public StraightLineCenterToCenterBracketRenderer(PersonPRGraph personGraph, BaseChartOptions chartOptions)
            : base(personGraph, chartOptions)
        {

        }

        protected override bool ShouldDrawSiblingConnections()
        {
            bool returnValue = false;

            if (personGraph.RootNode.SiblingCount > 0)
            {
                returnValue = true;
            }

            return returnValue;

        }


        protected override void SetupClipRegions(DrawableEventArgs eventArgs)
        {
            foreach (int i in subDivider.GetSubdivisionsIndices(pageContentClipRect))
            {
                // Regions are cached by subdivision index and built only once. Later calls reuse
                // them without looking at the nodes again.
                if (!subdivisionClipRegions.ContainsKey(i))
                {
                    var clipRegion = new RegionBuffer(subDivider[i]);
                    subdivisionClipRegions.Add(i, clipRegion);
                    for (int j = 0; j < personGraph.NodeCount; j++)
                    {

                        // Nodes without a person are cut out only when the chart options include
                        // empty nodes.
                        if (personGraph[(uint)j].Value.Person != null || this.chartOptions.IncludeEmptyNodes)
                        {
                            var drawBounds = personGraph[(uint)j].Value.GetRenderedBounds();
                            PersonView personView = personGraph[(uint)j].Value;
                            // A rotation of exactly zero uses the axis-aligned rectangle. Any
                            // other angle cuts out the polygon from GetRenderedRegionPath.
                            if (personView.RadianRotationAngle == 0F)
                            {
                                clipRegion.ExcludeRect(GenerateClipRegion(personView, chartOptions));
                            }
                            else
                            {
                                PointF[] clipPath = personView.GetRenderedRegionPath();

                                clipRegion.ExcludePath(clipPath);
                            }
                        }
                    }
                }

            }
        }

        protected override void DrawConnectionsToAncestors(RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath)
        {
            var linePoints = new PointF[2];
            var sourceCenter = GraphicsUtils.RectangleCenter(sourceRect);
            for (var i = 0; i < destinationRects.Length; i++)
            {
                var destCenter = GraphicsUtils.RectangleCenter(destinationRects[i]);

                linePoints[0] = sourceCenter;
                linePoints[1] = destCenter;

                var boundingRect = GraphicsUtils.BoundingRectangle(linePoints);
                // Widened by the pen size on every side, so the stroke's full width, not just its
                // centre line, is tested against the subdivision.
                boundingRect.Inflate(penSizeInInches, penSizeInInches);

                if (boundingRect.IntersectsWith(subdivisionRect))
                {
                    this.AddAndClipPoints(graphicsPath, linePoints);
                }

            }

        }

        /// <summary>
        /// Returns the person's bounds, narrowed horizontally when BorderColor is empty to the
        /// middle view's content bounds, mapped outward step by step into the person's parent
        /// space. Y and Height always stay those of the bounds. Box options are chosen by marking
        /// and sex, with a null sex when the view has no person.
        /// </summary>
        public static RectangleF GenerateClipRegion(PersonView personView, BaseChartOptions chartOptions)
        {
            Nullable<Sex> sex = (personView.Person == null) ? (Nullable<Sex>)null : personView.Person.Sex;
            BoxOptions boxOptions = chartOptions.GetBoxOptions((int)personView.Marking, sex);

            RectangleF bounds = personView.Bounds;
            if (boxOptions.BorderColor == string.Empty)
            {
                RectangleF r = personView.MiddleView.ContentBounds;
                r = personView.MiddleView.MapToParentSpace(r);
                r = personView.MapMyContentSpaceToMySpace(r);
                r = personView.MapToParentSpace(r);
                bounds.X = r.X;
                bounds.Width = r.Width;
            }
            return bounds;
        }



    }
}
