/*
 * Draws the connector lines between the person boxes of a PersonPRGraph: brackets from parents
 * down to children, child-to-parent brackets, double spouse lines, links from a parentless root to
 * its siblings, and links to page indicator gadgets. The constructor cuts the graph's bounding
 * rectangle into cells once. Each Draw call then builds, for every cell touching the page content
 * rectangle, a clip region (the cell minus each person box) and a path, and caches both by cell
 * index. SetupClipRegions must run before SetupGraphicsPaths, because the per-cell loop reads the
 * cached region into the shared subdivisionRegion field that AddAndClipPoints uses. Every line
 * helper also reads the shared subdivisionRect field to skip lines outside the current cell.
 */
using System.Collections.Generic;
using System.Drawing;

using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView.Drawables {
	/// <summary>
	/// BasicVerticalBracketRenderer is a basic tree structure renderer for connecting all Nodes (PersonViews) in a PRDirectedGraph.
	/// </summary>
	public class BasicVerticalBracketRenderer : TreeBracketRenderer {

		private struct DrawingHelperObject {
			public PathBuffer graphicsPath;
		}

		protected PersonPRGraph personGraph;
		protected BaseChartOptions chartOptions;

		/// <summary>
		/// Cached path per cell index; a cell found here is never rebuilt, so later changes to node
		/// bounds do not reach already-built cells.
		/// </summary>
		protected Dictionary<int, PathBuffer> subdivisionGraphicsPaths = new Dictionary<int, PathBuffer>();
		/// <summary>
		/// Every path in this dictionary is drawn again under each visited cell's clip, after that
		/// cell's own path, and is disposed in Dispose.
		/// </summary>
		protected Dictionary<int, PathBuffer> allPagesGraphicsPaths = new Dictionary<int, PathBuffer>();
		/// <summary>
		/// Per-cell clip region built by SetupClipRegions: the cell rectangle with every person box
		/// excluded, so center-to-center lines stop at box edges.
		/// </summary>
		protected Dictionary<int, RegionBuffer> subdivisionClipRegions = new Dictionary<int, RegionBuffer>();

		protected RectangleF clipRect = RectangleF.Empty;
		/// <summary>
		/// The cell currently being built or drawn; the loops set it and each line helper compares
		/// line bounds against it.
		/// </summary>
		protected RectangleF subdivisionRect = RectangleF.Empty;
		/// <summary>
		/// Gap between a box edge and where a line turns; the constructor caps it at half the node
		/// spacing.
		/// </summary>
		protected SizeF spacingOffset = new SizeF(0.125f, 0.125f);

		protected int pageNumber;
		/// <summary>
		/// Clip region of the current cell, or null when none is cached, in which case
		/// AddAndClipPoints adds lines unclipped.
		/// </summary>
		protected RegionBuffer subdivisionRegion;

		protected TopologicalSubdivider subDivider = new TopologicalSubdivider();
		/// <summary>
		/// Used to inflate each line's bounding box, so a line whose stroke only just reaches into
		/// a cell is still added there.
		/// </summary>
		protected float penSizeInInches;

		/// <summary>
		/// Only updated when the event args carry a page content rectangle; otherwise it keeps its
		/// previous value, starting as Empty.
		/// </summary>
		protected RectangleF pageContentClipRect = RectangleF.Empty;

		#region Constructors

		public BasicVerticalBracketRenderer(PersonPRGraph personGraph, BaseChartOptions chartOptions)
		{
            this.chartOptions = chartOptions;
			this.personGraph = personGraph;
			// Example: a node spacing width of 0.5 gives 0.25, capped to 0.125; a width of 0.1
			// gives 0.05.
			spacingOffset.Width = System.Math.Min(chartOptions.NodeSpacing.Width / 2, 0.125f);
			spacingOffset.Height = System.Math.Min(chartOptions.NodeSpacing.Height / 2, 0.125f);

			RectangleF boundingBox = personGraph.BoundingRect;
			SizeF areaSectionSize = TopologicalSubdivider.DEFAULT_SIZE;

			// Cells are computed once from the graph bounds and are later looked up as
			// subDivider[index].
			subDivider.Subdivide(boundingBox, areaSectionSize);

			// The same conversion sets the pen width in Draw, so the inflation margin matches the
			// stroke.
			penSizeInInches = UnitConversionUtil.PointsToInches(chartOptions.PedigreeLineSize);
		}
		#endregion

		#region DrawableInterfaceMembers

		public override void Draw(object sender, DrawableEventArgs eventArgs)
		{
			// Defaults to page 0 when the event args carry no page number.
			pageNumber = 0;
			if (eventArgs.ContainsKey(Containers.EventArgs.EventArgConstants.PAGENUMBER)) {
				pageNumber = (int) eventArgs[Containers.EventArgs.EventArgConstants.PAGENUMBER];
			}

			clipRect = eventArgs.ClipRectangle;
			if(eventArgs.ContainsKey(Containers.EventArgs.EventArgConstants.PAGE_CONTENT_CLIP_RECT)) {
				// The content rectangle is narrowed to the event clip; content (0,0,8,10) with
				// clip (0,0,8,5) gives (0,0,8,5), and no overlap gives Empty.
				pageContentClipRect = (RectangleF) eventArgs[Containers.EventArgs.EventArgConstants.PAGE_CONTENT_CLIP_RECT];
				// Overly conservative
				pageContentClipRect.Intersect(clipRect);
			}

			// The per-cell SetClip calls inside happen within this pushed clip, which the using
			// block disposes afterwards.
			using (var clip = eventArgs.Graphics.PushClip(eventArgs.Graphics.GetClipBounds())) {
				Draw(eventArgs);
			}
		}

		#endregion

		/// <summary>
		/// Does the actual drawing of the lines between Node
		/// </summary>
		/// <param name="eventArgs">DrawableEventArgs</param>
		protected virtual void Draw(DrawableEventArgs eventArgs)
		{
			// Regions must exist first: path building reads each cell's region to clip lines as
			// they are added.
			SetupClipRegions(eventArgs);
			SetupGraphicsPaths(eventArgs);

			// Both setup steps used the same rectangle to pick cells, so each index here has a
			// cached region and path.
			foreach (int index in subDivider.GetSubdivisionsIndices(pageContentClipRect)) {
				subdivisionRect = subDivider[index];
				// Clipping to the cell minus the person boxes, further limited to the page
				// content, keeps strokes out of boxes and off the page margins.
				Region region = subdivisionClipRegions[index].ToRegion();
				region.Intersect(pageContentClipRect);
				eventArgs.Graphics.SetClip(region);

				PathBuffer graphicsPath = subdivisionGraphicsPaths[index];
				if (graphicsPath != null) {
					Color penColor = Color.Black;
					try {
						// An unknown color name gives a color that is not a known color, which
						// falls back to black; any exception while resolving also leaves black.
						penColor = Color.FromName(chartOptions.PedigreeLineColor);
						if (!penColor.IsKnownColor) {
							penColor = Color.Black;
						}
					}
					catch {
					}
					// One pen per cell, released in finally even if drawing throws.
					Pen pen = new Pen(penColor);
					pen.Width = UnitConversionUtil.PointsToInches(chartOptions.PedigreeLineSize);
					try {
						eventArgs.Graphics.DrawPath(pen, (Color?)null, graphicsPath);

						// These shared paths are clipped to the current cell, so across all cells
						// each part of them is drawn inside its own cell.
						foreach(PathBuffer otherPath in allPagesGraphicsPaths.Values) {
							eventArgs.Graphics.DrawPath(pen, (Color?)null, otherPath);
						}
					}
					finally {
						pen.Dispose();
					}
				}
			}
		}

		#region GraphicsPath Setup

		/// <summary>
		/// Sets up the graphics paths by connecting all relavant PersonViews together.
		/// </summary>
		/// <param name="eventArgs">DrawableEventArgs</param>
		protected virtual void SetupGraphicsPaths(DrawableEventArgs eventArgs)
		{
			List<int> subdivisionIndices = subDivider.GetSubdivisionsIndices(pageContentClipRect);
			IChartRenderer graphics = eventArgs.Graphics;

			// Descendant generations are walked from 0 up to UpperRange and ancestor generations
			// from 0 down to LowerRange, so generation 0 is visited in both passes.
			int upperRange = personGraph.GenerationsRange().UpperRange;
			int lowerRange = personGraph.GenerationsRange().LowerRange;

			foreach (int index in subdivisionIndices) {
				subdivisionRect = subDivider[index];
				// TryGetValue sets subdivisionRegion to null when the cell has no region.
				subdivisionClipRegions.TryGetValue(index, out subdivisionRegion);

				PathBuffer graphicsPath = new PathBuffer();

				if (!subdivisionGraphicsPaths.ContainsKey(index)) {

					// Sibling links use the root node's position, so they are built per cell like
					// every other line.
					if(ShouldDrawSiblingConnections()) {
						DrawSiblingConnections(personGraph.RootNode, graphics, graphicsPath);
					}

					Dictionary<int, IList<PRDirectedGraph<PersonView>.GraphNode>> generationLists = personGraph.GetGenerationListsOfDirectDescendants();
					for (int genNumber = 0; genNumber <= upperRange; genNumber++) {

						// A generation missing from the dictionary, or any exception inside it,
						// silently drops the rest of that generation; the ancestor loop below has
						// no such guard.
						try {
							foreach (PRDirectedGraph<PersonView>.GraphNode node in generationLists[genNumber]) {
								RectangleF bounds1 = node.Value.Bounds;
								// Children are fetched for the node itself here and, below, for
								// each spouse, and each set gets its own bracket.
								IList<PRDirectedGraph<PersonView>.GraphNode> children = node.GetChildren(node);
								DrawParentChildConnections(eventArgs.Graphics, graphicsPath, node, children);

								foreach (PRDirectedGraph<PersonView>.GraphNode spouseNode in node.Spouses) {
									RectangleF bounds2 = spouseNode.Value.Bounds;
									DrawSpouseConnections(eventArgs.Graphics, graphicsPath, bounds1, bounds2);
									IList<PRDirectedGraph<PersonView>.GraphNode> spouseChildren = node.GetChildren(spouseNode);
									DrawParentChildConnections(eventArgs.Graphics, graphicsPath, spouseNode, spouseChildren);
								}
							}
						}
						catch {
						}
					}

					// Do child to parent connections.
					generationLists = personGraph.GetGenerationLists();
					// Ancestor generations count down from 0, so LowerRange is expected to be 0 or
					// less.
					for (int genNumber = 0; genNumber >= lowerRange; genNumber--) {
						foreach (PRDirectedGraph<PersonView>.GraphNode childNode in generationLists[genNumber]) {
							RectangleF bounds = childNode.Value.Bounds;
							List<PRDirectedGraph<PersonView>.GraphNode> parents = childNode.GetListOfParents();
							DrawChildToParentConnections(eventArgs.Graphics, graphicsPath, childNode, parents);
						}
					}	

					DrawConnectionsToPageIndicatorGadgets(eventArgs, graphics, graphicsPath);

					// Stored even when empty, so the cell is not rebuilt on the next Draw.
					subdivisionGraphicsPaths.Add(index, graphicsPath);
				}
			}
		}

		protected virtual bool ShouldDrawSiblingConnections()
		{
			bool shouldDraw = false;
			// True only when the root has at least one sibling and no parents.
			if(personGraph.RootNode.SiblingCount != 0 && personGraph.RootNode.ParentCount == 0) {
				shouldDraw = true;
			}
			return shouldDraw;
		}

		/// <summary>
		/// Each sibling gets a four-point line: up from its center to just above the group, across
		/// to the root's x, then down to the root's center. Example with root (0,0,1,1), sibling
		/// (2,0,1,1) and a spacing height of 0.125: the union top is 0 and y is -0.125, giving
		/// (2.5,0.5), (2.5,-0.125), (0.5,-0.125), (0.5,0.5).
		/// </summary>
		protected virtual void DrawSiblingConnections(PRDirectedGraph<PersonView>.GraphNode graphNode, IChartRenderer graphics, PathBuffer graphicsPath)
		{
			RectangleF mainBounds = graphNode.Value.Bounds;
			RectangleF[] boundsList = new RectangleF[graphNode.SiblingCount + 1];
			boundsList[0] = mainBounds;
			IList<PRDirectedGraph<PersonView>.GraphNode> siblings = graphNode.Siblings;
			for(int i = 1; i < boundsList.Length; i++) {
				boundsList[i] = siblings[i - 1].Value.Bounds;
			}
			RectangleF bounds = GraphicsUtils.UnionRectangles(boundsList);		

			float y = bounds.Top - spacingOffset.Height;
			PointF[] linePoints = new PointF[4];
			PointF primaryPoint = new PointF(mainBounds.X + mainBounds.Width / 2, mainBounds.Y + mainBounds.Height / 2);
			for(int i = 1; i < boundsList.Length; i++) {
				RectangleF r = boundsList[i];
				PointF tp = new PointF(r.X + r.Width / 2, r.Y + r.Height/2);
				linePoints[0] = tp;
				linePoints[1] = new PointF(tp.X, y);
				linePoints[2] = new PointF(primaryPoint.X, y);
				linePoints[3] = primaryPoint;
				// The line's bounding box, inflated by the pen size, must touch the current cell
				// or the line is skipped.
				RectangleF clipRegion = GraphicsUtils.BoundingRectangle(linePoints);
				clipRegion.Inflate(penSizeInInches, penSizeInInches);
				if(clipRegion.IntersectsWith(subdivisionRect)) {
					AddAndClipPoints(graphicsPath, linePoints);
				}
			}

		}

		/// <summary>
		/// Gadgets on each node are sorted by relationship: CHILD gadgets, and CLONE gadgets at a
		/// bottom or unlisted position, get descendant brackets; PARENT gadgets and top CLONE
		/// gadgets get ancestor brackets; SPOUSE gadgets get double spouse lines.
		/// </summary>
		protected virtual void DrawConnectionsToPageIndicatorGadgets(DrawableEventArgs eventArgs, IChartRenderer graphics, PathBuffer graphicsPath)
		{
			for(uint i = 0; i < personGraph.NodeCount; i++) {
				PRDirectedGraph<PersonView>.GraphNode node = personGraph[i];
				IList<PageIndicatorGadget> gadgets = node.Value.PageIndicatorGadgets;
				if(gadgets.Count > 0) {
					List<RectangleF> childrenGadgetBounds = new List<RectangleF>();
					List<RectangleF> ancestorGadgetBounds = new List<RectangleF>();
					List<RectangleF> spouseGadgetBounds = new List<RectangleF>();

					for(int j = 0; j < gadgets.Count; j++) {
						PageIndicatorGadget gadget = gadgets[j];
						switch(gadget.GadgetRelationship) {
							case PageIndicatorGadget.Relationship.CHILD:
								childrenGadgetBounds.Add(gadget.Bounds);
								break;
							case PageIndicatorGadget.Relationship.CLONE:
								switch(gadget.GadgetPosition) {
									case PageIndicatorGadget.Position.TOP_LEFT:
									case PageIndicatorGadget.Position.TOP_CENTER:
									case PageIndicatorGadget.Position.TOP_RIGHT:
										ancestorGadgetBounds.Add(gadget.Bounds);
										break;
									case PageIndicatorGadget.Position.BOTTOM_LEFT:
									case PageIndicatorGadget.Position.BOTTOM_CENTER:
									case PageIndicatorGadget.Position.BOTTOM_RIGHT:
										childrenGadgetBounds.Add(gadget.Bounds);
										break;
									default:
										childrenGadgetBounds.Add(gadget.Bounds);
										break;
								}
								break;
							case PageIndicatorGadget.Relationship.PARENT:
								ancestorGadgetBounds.Add(gadget.Bounds);
								break;
							case PageIndicatorGadget.Relationship.SPOUSE:
								spouseGadgetBounds.Add(gadget.Bounds);
								break;
						}
					}

					if(childrenGadgetBounds.Count > 0) {
						// Passing false lets the gadgets' layout decide between horizontal and
						// vertical routing.
						DrawConnectionsToDescendants(node.Value.Bounds, childrenGadgetBounds.ToArray(), graphics, graphicsPath, false);
					}
					if(ancestorGadgetBounds.Count > 0) {
						DrawConnectionsToAncestors(node.Value.Bounds, ancestorGadgetBounds.ToArray(), graphics, graphicsPath);
					}
					if(spouseGadgetBounds.Count > 0) {
						for(int j = 0; j < spouseGadgetBounds.Count; j++) {
							RectangleF r1 = node.Value.Bounds;
							RectangleF r2 = spouseGadgetBounds[j];
							// The rectangle overload skips gadgets whose union with the node
							// misses the current cell.
							DrawSpouseConnections(eventArgs.Graphics, graphicsPath, r1, r2);
						}

					}
				}
			}
		}


		protected virtual void DrawChildToParentConnections(IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode childNode, IList<PRDirectedGraph<PersonView>.GraphNode> personsParents)
		{
			RectangleF childBounds = childNode.Value.Bounds;
			RectangleF[] parentBoundsArray = new RectangleF[personsParents.Count];
			for(int i = 0; i < personsParents.Count; i++) {
				PRDirectedGraph<PersonView>.GraphNode parent = personsParents[i];
				parentBoundsArray[i] = parent.Value.Bounds;
			}


			DrawConnectionsToAncestors(childBounds, parentBoundsArray, graphics, graphicsPath);
		}

		/// <summary>
		/// Builds a six-point line from the child's center to each parent's center. All parents
		/// share one horizontal run at parentToBranchY, just below the union of the parent boxes.
		/// branchYOffset is half the child's width plus the spacing width, the sideways distance
		/// needed to clear the child box.
		/// </summary>
		protected virtual void DrawConnectionsToAncestors(RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath)
		{
			RectangleF bounds = GraphicsUtils.UnionRectangles(destinationRects);

			float parentToBranchY = bounds.Bottom + spacingOffset.Height;
			float childToBranchY = sourceRect.Top - spacingOffset.Height;
			float branchYOffset = sourceRect.Width / 2 + spacingOffset.Width;
			PointF[] linePoints = new PointF[6];
			PointF childPoint = new PointF(sourceRect.X + sourceRect.Width / 2, sourceRect.Y + sourceRect.Height / 2);
			for(int i = 0; i < destinationRects.Length; i++) {
				RectangleF r = destinationRects[i];
				PointF parentPoint = new PointF(r.X + r.Width / 2, r.Y + r.Height/2);
				linePoints[0] = childPoint;
				// The parent's bottom lies below the child's top, so the line climbs above the
				// child, steps sideways out of the box, then runs vertically to the shared run.
				if(sourceRect.Top < r.Bottom) {
					linePoints[1] = new PointF(childPoint.X, childToBranchY);
					if(r.Right < sourceRect.Left) {
						// parent on the left side
						linePoints[2] = new PointF(childPoint.X - branchYOffset, childToBranchY);
					}
					else {
						// parent on the right side
						linePoints[2] = new PointF(childPoint.X + branchYOffset, childToBranchY);
					}
					linePoints[3] = new PointF(linePoints[2].X, parentToBranchY);
				}
				else {
					// The parent sits fully above: the line rises at the child's x, and its
					// horizontal step is clamped to within branchYOffset of the child center.
					// Example with child (0,2,1,1), parent (3,0,1,1) and spacing 0.125: the run is
					// at y 1.125, x = min(3.5, 1.125) = 1.125, and the line ends at (3.5,1.125)
					// and (3.5,0.5).
					linePoints[1] = new PointF(childPoint.X, parentToBranchY);
					float x = parentPoint.X;
					if(r.Right < sourceRect.Left) {
						// parent on the left side
						x = System.Math.Max(x, childPoint.X - branchYOffset);
					}
					else {
						// parent on the right side
						x = System.Math.Min(x, childPoint.X + branchYOffset);
					}
					linePoints[2] = new PointF(x, parentToBranchY);
					// In this branch the point repeats the previous one, keeping the six-point
					// shape.
					linePoints[3] = new PointF(linePoints[2].X, parentToBranchY);
				}
				
				linePoints[4] = new PointF(parentPoint.X, parentToBranchY);
				linePoints[5] = new PointF(parentPoint.X, parentPoint.Y);
				RectangleF clipRegion = GraphicsUtils.BoundingRectangle(linePoints);
				clipRegion.Inflate(penSizeInInches, penSizeInInches);
				if(clipRegion.IntersectsWith(subdivisionRect)) {
					AddAndClipPoints(graphicsPath, linePoints);
				}
			}
		}

		protected virtual void DrawSpouseConnections(IChartRenderer graphics, PathBuffer graphicsPath, RectangleF primarySpouseBounds, RectangleF secondarySpouseBounds)
		{
			RectangleF bounds = RectangleF.Union(primarySpouseBounds, secondarySpouseBounds);
			// Lines run between box centers and are only built when the two boxes together touch
			// the current cell.
			if (subdivisionRect.IntersectsWith(bounds)) {
                float halfHeight = primarySpouseBounds.Height / 2;
                float halfWidth = primarySpouseBounds.Width / 2;

                PointF primarySpousePoint = new PointF(primarySpouseBounds.Left + halfWidth, primarySpouseBounds.Top + halfHeight);
                PointF secondarySpousePoint = new PointF(secondarySpouseBounds.Left + secondarySpouseBounds.Width / 2, secondarySpouseBounds.Top + secondarySpouseBounds.Height / 2);

                DrawSpouseConnections(graphics, graphicsPath, primarySpousePoint, secondarySpousePoint);
            }
		}

		/// <summary>
		/// Draws two parallel three-point strands, 1/64 above and below the start point's y. Each
		/// strand runs horizontally, then vertically at end.X shifted by ±downOffset. The sign flip
		/// puts the strand on the inside of the corner onto the turn that comes first, so the
		/// strands do not cross. Example: start (0,1) and end (2,0) make downOffset negative, so
		/// the upper strand turns at x 2-1/64 and the lower at 2+1/64.
		/// </summary>
		protected virtual void DrawSpouseConnections(IChartRenderer graphics, PathBuffer graphicsPath, PointF startPoint, PointF endPoint)
		{
			float leftRightOffset = 1 / 64F;
			float downOffset = leftRightOffset;
			PointF[] linePoints = new PointF[3];

            if (startPoint.X < endPoint.X) {
                if (startPoint.Y > endPoint.Y) {
                    downOffset *= -1;
                }
            }
            else {
                if (startPoint.Y < endPoint.Y) {
                    downOffset *= -1;
                }
            }

			linePoints[0] = new PointF(startPoint.X, startPoint.Y - leftRightOffset);
			linePoints[1] = new PointF(endPoint.X + downOffset, startPoint.Y - leftRightOffset);
			linePoints[2] = new PointF(endPoint.X + downOffset, endPoint.Y);

			// Clipped against the current cell's region like every other line; this overload does
			// no bounding-box test of its own.
			AddAndClipPoints(graphicsPath, linePoints);

			linePoints[0] = new PointF(startPoint.X, startPoint.Y + leftRightOffset);
			linePoints[1] = new PointF(endPoint.X - downOffset, startPoint.Y + leftRightOffset);
			linePoints[2] = new PointF(endPoint.X - downOffset, endPoint.Y);

			AddAndClipPoints(graphicsPath, linePoints);
		}

		protected virtual void DrawParentChildConnections(IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode parentNode, IList<PRDirectedGraph<PersonView>.GraphNode> children)
		{
			// A node with no children adds nothing.
			if (children.Count == 0) {
				return;
			}
			RectangleF parentBounds = parentNode.Value.Bounds;
			RectangleF[] childrenBounds = new RectangleF[children.Count];
			for (int i = 0; i < childrenBounds.Length; i++) {
				PRDirectedGraph<PersonView>.GraphNode child = children[i];
				childrenBounds[i] = child.Value.Bounds;
			}

			bool shouldDrawVertical = false;
			// Vertical routing is forced for a single child in three cases: the last-generation
			// option when the parent is one generation below UpperRange; the shrub option when the
			// parent is not a grandparent; or the shrub option when the only child has a spouse
			// but no children.
			if (chartOptions.LastGenerationVertical && parentNode.Generation == personGraph.GenerationsRange().UpperRange-1 && childrenBounds.Length == 1) {
				shouldDrawVertical = true;
			} else if (chartOptions.VerticalShrub && childrenBounds.Length == 1 && !parentNode.IsGrandParent()) {
				shouldDrawVertical = true;
			} else if (chartOptions.VerticalShrub && childrenBounds.Length == 1 && children[0].SpouseCount != 0 && children[0].GetChildren().Count == 0) {
				shouldDrawVertical = true;
			} 
			DrawConnectionsToDescendants(parentBounds, childrenBounds, graphics, graphicsPath, shouldDrawVertical);
		}

		protected virtual void DrawConnectionsToDescendants(RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath, bool mainOrientationOverride)
		{
			// An override always routes vertically; otherwise the children's layout picks the
			// routing.
			bool shouldDrawHorizontal = !mainOrientationOverride;
			if (!mainOrientationOverride) {
				shouldDrawHorizontal = GraphicsUtils.RectanglesOrientedHorizontally(destinationRects);
			}
			if (shouldDrawHorizontal) {
				DrawConnectionsToHorizontalDescendants(sourceRect, destinationRects, graphics, graphicsPath);
			}
			else {
				DrawConnectionsToVerticalDescendants(sourceRect, destinationRects, graphics, graphicsPath);
			}
		}

		/// <summary>
		/// A seven-point line leaves the middle of the parent's bottom edge and drops by the
		/// spacing height. It crosses to a trunk at branchX, just right of the children, with a cut
		/// corner, then runs down the trunk and cuts left into each child's right edge at its
		/// mid-height. Example with parent (0,0,1,1), child (0.5,2,1,1) and spacing 0.125: branchX
		/// is 1.625, giving (0.5,1), (0.5,1.125), (1.5625,1.125), (1.625,1.1875), (1.625,2.4375),
		/// (1.5,2.5), (1.5,2.5).
		/// </summary>
		protected virtual void DrawConnectionsToVerticalDescendants(RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath)
		{
			RectangleF bounds = GraphicsUtils.UnionRectangles(destinationRects);

			PointF parentPoint = new PointF(sourceRect.X + sourceRect.Width / 2, sourceRect.Y + sourceRect.Height / 2);
			// This is a virtual x coordinate for clarity
			float branchX = bounds.Right + spacingOffset.Width;

			float childToBranchTurnY = spacingOffset.Height / 2;
			float branchToChildsChildBranchTurn = spacingOffset.Width / 2;

			PointF[] linePoints = new PointF[7];

			linePoints[0] = new PointF(parentPoint.X, sourceRect.Bottom);
			linePoints[1] = new PointF(linePoints[0].X, linePoints[0].Y + spacingOffset.Height);

			float parentChildDelta = branchX - parentPoint.X;
			if(parentChildDelta < 0) {
				float horizontalOffset = branchToChildsChildBranchTurn;
				// The corner cut is at most half the horizontal distance, so it never overshoots
				// the parent's x; a negative delta means the trunk lies left of the parent.
				horizontalOffset = System.Math.Min(-parentChildDelta / 2, horizontalOffset);
				linePoints[2] = new PointF(branchX + horizontalOffset, linePoints[1].Y);
			}
			else {
				float horizontalOffset = branchToChildsChildBranchTurn;
				horizontalOffset = System.Math.Min(parentChildDelta / 2, horizontalOffset);
				linePoints[2] = new PointF(branchX - horizontalOffset, linePoints[1].Y);
			}
			linePoints[3] = new PointF(branchX, linePoints[2].Y + childToBranchTurnY);
			
			for(int i = 0; i < destinationRects.Length; i++) {
				RectangleF subtreeBounds = destinationRects[i];
				float mA = (subtreeBounds.Y + subtreeBounds.Height / 2);

				linePoints[4] = new PointF(linePoints[3].X, mA - childToBranchTurnY);
				// This x is the right edge of the children's union, so for the widest child the
				// last two points coincide.
				linePoints[5] = new PointF(linePoints[3].X - spacingOffset.Width, mA);
				linePoints[6] = new PointF(subtreeBounds.Right, mA);
				RectangleF clipRegion = GraphicsUtils.BoundingRectangle(linePoints);
				clipRegion.Inflate(penSizeInInches, penSizeInInches);
				if(clipRegion.IntersectsWith(subdivisionRect)) {
					AddAndClipPoints(graphicsPath, linePoints);
				}
			}
		}

		protected virtual void DrawConnectionsToHorizontalDescendants(RectangleF sourceRect, RectangleF[] destinationRects, IChartRenderer graphics, PathBuffer graphicsPath)
		{
			RectangleF bounds = GraphicsUtils.UnionRectangles(destinationRects);
			// The turn sits just above the children, or just below them when the parent lies fully
			// beneath them.
			float childrenToParentTurnY = bounds.Top - spacingOffset.Height;
			if(sourceRect.Top > bounds.Bottom) {
				childrenToParentTurnY = bounds.Bottom + spacingOffset.Height;
			}

			PointF[] linePoints = new PointF[4];
			PointF parentPoint = new PointF(sourceRect.X + sourceRect.Width / 2, sourceRect.Y + sourceRect.Height / 2);
			for(int i = 0; i < destinationRects.Length; i++) {
				RectangleF r = destinationRects[i];
				PointF childPoint = new PointF(r.X + r.Width / 2, r.Y + r.Height/2);
				linePoints[0] = childPoint;
				linePoints[1] = new PointF(childPoint.X, childrenToParentTurnY);
				linePoints[2] = new PointF(parentPoint.X, childrenToParentTurnY);
				linePoints[3] = new PointF(parentPoint.X, parentPoint.Y);
				RectangleF clipRegion = GraphicsUtils.BoundingRectangle(linePoints);
				clipRegion.Inflate(penSizeInInches, penSizeInInches);
				if(clipRegion.IntersectsWith(subdivisionRect)) {
					AddAndClipPoints(graphicsPath, linePoints);
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Does nothing currently.
		/// </summary>
		public virtual void Setup()
		{
		}

		/// <summary>
		/// Uses the full box bounds, except when the box options for this marking and sex have an
		/// empty border color. Then X and width are narrowed to the middle view's content area,
		/// mapped up through the view hierarchy into graph space, and Y and height stay as they
		/// are.
		/// </summary>
		protected virtual RectangleF GenerateClipRect(PersonView personView, BaseChartOptions chartOptions)
		{
			RectangleF pathClipRect = personView.Bounds;
			TaldaTor.Shared.Interfaces.Sex? sex = personView.Person?.Sex;
			if (chartOptions.GetBoxOptions((int)personView.Marking, sex).BorderColor == string.Empty) {
				RectangleF adjustedRectangle = personView.MiddleView.ContentBounds;
				adjustedRectangle = personView.MiddleView.MapToParentSpace(adjustedRectangle);
				adjustedRectangle = personView.MapMyContentSpaceToMySpace(adjustedRectangle);
				adjustedRectangle = personView.MapToParentSpace(adjustedRectangle);

				pathClipRect.X = adjustedRectangle.X;
				pathClipRect.Width = adjustedRectangle.Width;
			}
			return pathClipRect;
		}

		protected virtual void SetupClipRegions(DrawableEventArgs eventArgs)
		{
			List<int> subdivisionIndices = subDivider.GetSubdivisionsIndices(pageContentClipRect);
			foreach (int index in subdivisionIndices) {
				// Regions are built once per cell index and reused on later Draw calls.
				if (!subdivisionClipRegions.ContainsKey(index)) {
					RegionBuffer graphicsRegion = new RegionBuffer(subDivider[index]);
					subdivisionClipRegions.Add(index, graphicsRegion);
					for (uint i = 0; i < personGraph.NodeCount; i++) {
						PersonView personView = personGraph[i].Value;
						RectangleF pathClipRect = GenerateClipRect(personView, chartOptions);
						// Every node is excluded from every cell, whether or not it overlaps that
						// cell.
						graphicsRegion.ExcludeRect(pathClipRect);
					}
				}
			}
		}

		/// <summary>
		/// Adds the entire path defined by points to the clip region for rendering.
		/// </summary>
		/// <param name="graphicsPath">the graphicsPath</param>
		/// <param name="points">the points</param>
		protected void AddAndClipPoints(PathBuffer graphicsPath, PointF[] points)
		{
			// StartFigure keeps each polyline separate, so consecutive lines are not joined end to
			// start.
			void AddPointsInternal(PointF[] p)
			{
				graphicsPath.StartFigure();
				graphicsPath.AddLines(p);
			}

			if (subdivisionRegion == null) {
				AddPointsInternal(points);
			}
			else {
				// Each point array returned by the region is added as its own figure, so one line
				// can become several pieces around excluded boxes.
				IEnumerable<PointF[]> forbiddenPairs = subdivisionRegion.IntersectLines(points);
				foreach (PointF[] p in forbiddenPairs) {
					AddPointsInternal(p);
				}
			}
		}

		/// <summary>
		/// Does additional Clean up.
		/// </summary>
		public override void Dispose()
		{
			// The cached paths are disposed before their dictionaries are cleared; a repeated call
			// finds empty caches and a null subdivider.
			foreach (PathBuffer path in subdivisionGraphicsPaths.Values) {
				path.Dispose();
			}
			subdivisionGraphicsPaths.Clear();
			foreach (PathBuffer path in allPagesGraphicsPaths.Values) {
				path.Dispose();
			}
			allPagesGraphicsPaths.Clear();
			subdivisionClipRegions.Clear();
			chartOptions = null;
			personGraph = null;
			if (subDivider != null) {
				subDivider.Dispose();
				subDivider = null;
			}
		}
	}
}
