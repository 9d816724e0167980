/*
 * Builds, for each chart subdivision, one cached PathBuffer with all sibling, parent-to-child and
 * spouse lines of an extended-family chart. Child and sibling brackets run along a horizontal line
 * just above the boxes they join. SetupGraphicsPaths walks the generations in order and sets the
 * shared subdivisionRect and subdivisionRegion fields that every draw method culls against. It
 * stores each finished path in subdivisionGraphicsPaths, so a subdivision is built only once.
 * Parent-to-child lines use the four-argument DrawConnectionsToDescendants declared here.
 */
using System.Collections.Generic;
using System.Drawing;

using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.MathEx;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Views.Person;

namespace FTM.Charting.Shared.Views.GraphView.Drawables
{
	public class ExtendedFamilyBracketRenderer : BasicVerticalBracketRenderer
	{
		public ExtendedFamilyBracketRenderer( PersonPRGraph personGraph, BaseChartOptions chartOptions )
			: base( personGraph, chartOptions )
		{
		}

		protected override void SetupGraphicsPaths( DrawableEventArgs eventArgs )
		{
			// Only subdivisions returned for the page content clip rectangle are visited.
			List<int> subdivisionIndices = subDivider.GetSubdivisionsIndices( pageContentClipRect );

			IChartRenderer renderer = eventArgs.Graphics;

			foreach( int subdivisionIndex in subdivisionIndices )
			{
				// The draw methods called below read subdivisionRect for culling, so it must be
				// set before any of them runs.
				subdivisionRect = subDivider[subdivisionIndex];
				// If no clip region is stored for this index, TryGetValue leaves subdivisionRegion
				// at its default.
				subdivisionClipRegions.TryGetValue( subdivisionIndex, out subdivisionRegion );
				PathBuffer connectionsGraphicsPath = new PathBuffer();
				IntRange generationsRange = personGraph.GenerationsRange();

				// A subdivision that already has a path is skipped, so repeated calls reuse the
				// cached path.
				if( !subdivisionGraphicsPaths.ContainsKey( subdivisionIndex ) )
				{
					if( ShouldDrawSiblingConnections() )
					{
						DrawSiblingConnections( personGraph.RootNode, renderer, connectionsGraphicsPath );
					}

					Dictionary<int, IList<PRDirectedGraph<PersonView>.GraphNode>> generations = personGraph.GetGenerationLists();
					// Both ends of the generation range are inclusive.
					for( int i = generationsRange.LowerRange; i <= generationsRange.UpperRange; i++ )
					{
						try
						{
							// A generation number missing from the dictionary makes this lookup
							// throw; the empty catch below drops that generation and the loop goes
							// on with the next.
							IList<PRDirectedGraph<PersonView>.GraphNode> currGen = generations[i];

							for( int j = 0; j < currGen.Count; j++ )
							{
								PRDirectedGraph<PersonView>.GraphNode node = currGen[j];
								RectangleF destRect = node.Value.Bounds;

								// Draws the node's own lines to the children returned by
								// GetChildren for the node itself.
								IList<PRDirectedGraph<PersonView>.GraphNode> children = node.GetChildren( node );
								DrawParentChildConnections( eventArgs.Graphics,  connectionsGraphicsPath, node, children );

								foreach( PRDirectedGraph<PersonView>.GraphNode spouse in node.Spouses )
								{
									// A couple is drawn only from its earlier member in this
									// generation's list. For [A, B] with A and B as spouses, j = 0
									// finds B at index 1 and draws; j = 1 finds A at 0 and skips.
									// A spouse missing from the list gives -1 and is skipped too.
									if( currGen.IndexOf( spouse ) > j )
									{
										RectangleF srcRect = spouse.Value.Bounds;
										DrawSpouseConnections( eventArgs.Graphics, connectionsGraphicsPath, destRect, srcRect );

										// The children of the couple are fetched by passing the
										// spouse, and their lines are drawn from the spouse's box.
										children = node.GetChildren( spouse );
										DrawParentChildConnections( eventArgs.Graphics, connectionsGraphicsPath, spouse, children );
									}
								}
							}
						}
						catch { }
					}

					// Page indicator lines go into the same path after all family lines.
					DrawConnectionsToPageIndicatorGadgets( eventArgs, renderer, connectionsGraphicsPath );

					// Caches the finished path under its subdivision index.
					subdivisionGraphicsPaths.Add( subdivisionIndex, connectionsGraphicsPath );
				}
			}
		}

		protected override void DrawSiblingConnections( PRDirectedGraph<PersonView>.GraphNode graphNode, IChartRenderer graphics, PathBuffer graphicsPath )
		{
			RectangleF rootRect = graphNode.Value.Bounds;

			// Slot 0 holds the node itself and the rest its siblings, so the union covers the
			// whole group.
			RectangleF[] rects = new RectangleF[graphNode.SiblingCount + 1];
			rects[0] = rootRect;

			IList<PRDirectedGraph<PersonView>.GraphNode> siblingNodes = graphNode.Siblings;
			for( int i = 1; i < rects.Length; i++ )
			{
				rects[i] = siblingNodes[i - 1].Value.Bounds;
			}

			RectangleF unionRect = rects.UnionRectangles();

			// The bracket's horizontal run lies spacingOffset.Height above the top of the whole
			// group.
			float sharedYValue = unionRect.Top - spacingOffset.Height;

			PointF[] points = new PointF[4];

			PointF sourcePoint = new PointF( rootRect.X + rootRect.Width / 2.0f, rootRect.Y + rootRect.Height / 2.0f );

			// Starts at 1 so only siblings get a line, each running up from its center to the
			// shared y, across, and down to the node's center.
			for( int i = 1; i < rects.Length; i++ )
			{
				RectangleF r = rects[i];
				PointF destPoint = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

				points[0] = destPoint;
				points[1] = new PointF( destPoint.X, sharedYValue );
				points[2] = new PointF( sourcePoint.X, sharedYValue );
				points[3] = sourcePoint;

				RectangleF boundingRect = points.BoundingRectangle();
				boundingRect.Inflate( penSizeInInches, penSizeInInches );

				if( boundingRect.IntersectsWith( subdivisionRect ) )
				{
					AddAndClipPoints( graphicsPath, points );
				}
			}
		}

		protected override void DrawParentChildConnections( IChartRenderer graphics, PathBuffer graphicsPath, PRDirectedGraph<PersonView>.GraphNode parentNode, IList<PRDirectedGraph<PersonView>.GraphNode> children )
		{
			RectangleF parentRect = parentNode.Value.Bounds;

			RectangleF[] childRects = new RectangleF[children.Count];
			for( int i = 0; i < childRects.Length; i++ )
			{
				PRDirectedGraph<PersonView>.GraphNode child = children[i];
				childRects[i] = child.Value.Bounds;
			}

			// Goes through the four-argument overload declared below.
			DrawConnectionsToDescendants( parentRect, childRects, graphics, graphicsPath );
		}

		/// <summary>
		/// Routes each child as child center, up to a shared y, across to the source's x, and down
		/// or up to the source center. With no children the loop adds nothing.
		/// </summary>
		protected virtual void DrawConnectionsToDescendants( RectangleF sourceRect, RectangleF[] destinationRects,  IChartRenderer graphics, PathBuffer graphicsPath )
		{
			RectangleF unionRect = destinationRects.UnionRectangles();

			// By default the run sits spacingOffset.Height above the top of the children.
			float sharedRange = unionRect.Top - spacingOffset.Height;
			// When the source lies wholly below the children, the run moves just above the source
			// instead. A source top of 10 with children ending at 6 and a spacing of 0.25 gives y
			// 9.75.
			if( sourceRect.Top > unionRect.Bottom )
			{
				sharedRange = sourceRect.Top - spacingOffset.Height;
			}

			PointF[] sourcePoints = new PointF[4];

			PointF sourceCenter = new PointF( sourceRect.X + sourceRect.Width / 2.0f, sourceRect.Y + sourceRect.Height / 2.0f );

			for( int i = 0; i < destinationRects.Length; i++ )
			{
				RectangleF r = destinationRects[i];
				PointF destCenter = new PointF( r.X + r.Width / 2.0f, r.Y + r.Height / 2.0f );

				sourcePoints[0] = destCenter;
				sourcePoints[1] = new PointF( destCenter.X, sharedRange );
				sourcePoints[2] = new PointF( sourceCenter.X, sharedRange );
				sourcePoints[3] = new PointF( sourceCenter.X, sourceCenter.Y );

				// Culls on the path's own bounds, widened by the pen size.
				RectangleF boundRect = sourcePoints.BoundingRectangle();
				boundRect.Inflate( penSizeInInches, penSizeInInches );

				if( boundRect.IntersectsWith( subdivisionRect ) )
				{
					AddAndClipPoints( graphicsPath, sourcePoints );
				}
			}
		}
	}
}
