using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FTM.Charting.Shared.Containers.Graphs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.MathEx;
using FTM.Charting.Shared.Views.Person;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
	/// <summary>
	/// The chart's person graph: a person box (PersonView) per node, joined child to parents.
	/// InitializeGraph loads the root person's pedigree and places the boxes: each generation in
	/// its own column, left to right from the root (ancestor generations are numbered -1, -2, ...),
	/// the outermost boxes stacked NodeSpacing.Height apart and every child centred between its
	/// father and mother. The bracket renderers draw the lines between the placed boxes.
	/// </summary>
	public class PersonPRGraph : PRDirectedGraph<PersonView>, IDisposable
	{
		private BaseChartOptions chartOptions;
		private FontsBrushesPensAndStuff fontsBrushesPens;
		private IGraphicsGenerator graphicsGenerator;
		private int nextViewId;
		private bool viewsDisposed = true;
		private Action layout;

		/// <summary>
		/// Loads the root person and generations - 1 generations of ancestors (father before
		/// mother; with IncludeEmptyNodes an unknown parent gets an empty box) and lays them out.
		/// Without a graphics generator the boxes keep the chart's box size.
		/// </summary>
		public void InitializeGraph( IPerson rootPerson, int generations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddAncestors( root, 1, generations );
			layout = LayoutPedigree;
			layout();
		}

		/// <summary>
		/// Loads the root person's pedigree as InitializeGraph does and lays it out top down:
		/// the root at the bottom, each generation of ancestors in a row above (see
		/// LayoutVerticalPedigree).
		/// </summary>
		public void InitializeVerticalPedigreeGraph( IPerson rootPerson, int generations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddAncestors( root, 1, generations );
			layout = LayoutVerticalPedigree;
			layout();
		}

		/// <summary>
		/// Loads the root person's ancestors (ancestorGenerations - 1 generations) and descendants
		/// (descendantGenerations - 1), and lays them out top down: the ancestors in rows above the root as the vertical
		/// pedigree, the root's partners beside the root and the descendants in rows below as the
		/// descendant chart (see LayoutHourglass).
		/// </summary>
		public void InitializeHourglassGraph( IPerson rootPerson, int ancestorGenerations, int descendantGenerations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddAncestors( root, 1, ancestorGenerations );
			AddDescendants( root, descendantGenerations );
			layout = LayoutHourglass;
			layout();
		}

		/// <summary>
		/// The extended family: the root person's ancestors and descendants (generations - 1 each
		/// way) and the root's brothers and sisters, laid out top down as the hourglass with the
		/// brothers and sisters beside the root (see LayoutHourglass).
		/// </summary>
		public void InitializeExtendedFamilyGraph( IPerson rootPerson, int generations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddAncestors( root, 1, generations );
			AddSiblings( root );
			AddDescendants( root, generations );
			layout = LayoutHourglass;
			layout();
		}

		/// <summary>
		/// Loads the root person's pedigree as InitializeGraph does and lays it out as a half
		/// circle fan (see LayoutFan180).
		/// </summary>
		public void InitializeFan180Graph( IPerson rootPerson, int generations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddAncestors( root, 1, generations );
			layout = () => LayoutFan( false );
			layout();
		}

		/// <summary>
		/// Loads the root person's pedigree as InitializeGraph does and lays it out as a full
		/// circle fan about the root box (see LayoutFan).
		/// </summary>
		public void InitializeFanGraph( IPerson rootPerson, int generations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddAncestors( root, 1, generations );
			layout = () => LayoutFan( true );
			layout();
		}

		/// <summary>
		/// Loads the root person and generations - 1 generations of descendants: each of a
		/// person's families in turn, the partner (when known) beside the person and the family's
		/// children below; and lays them out top down (see LayoutDescendants).
		/// </summary>
		public void InitializeDescendantGraph( IPerson rootPerson, int generations, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			GraphNode root = StartGraph( rootPerson, chartOptions, fontsBrushesPens, graphicsGenerator );
			AddDescendants( root, generations );
			layout = LayoutDescendants;
			layout();
		}

		/// <summary>
		/// The first (lowest) and last generation in the graph: ancestors below 0, descendants above.
		/// </summary>
		public IntRange GenerationsRange()
		{
			int lower = 0, upper = 0;
			for( uint i = 0; i < NodeCount; i++ )
			{
				lower = Math.Min( lower, this[i].Generation );
				upper = Math.Max( upper, this[i].Generation );
			}
			return new IntRange( lower, upper );
		}

		/// <summary>
		/// Every node by generation, each list in the order the nodes were added.
		/// </summary>
		public Dictionary<int, IList<GraphNode>> GetGenerationLists()
		{
			Dictionary<int, IList<GraphNode>> lists = new Dictionary<int, IList<GraphNode>>();
			for( uint i = 0; i < NodeCount; i++ )
			{
				GraphNode node = this[i];
				if( !lists.ContainsKey( node.Generation ) )
				{
					lists.Add( node.Generation, new List<GraphNode>() );
				}
				lists[node.Generation].Add( node );
			}
			return lists;
		}

		/// <summary>
		/// The root (generation 0) and the nodes reached from it through children, by generation.
		/// </summary>
		public Dictionary<int, IList<GraphNode>> GetGenerationListsOfDirectDescendants()
		{
			Dictionary<int, IList<GraphNode>> lists = new Dictionary<int, IList<GraphNode>>();
			if( RootNode == null )
			{
				return lists;
			}
			List<GraphNode> current = new List<GraphNode> { RootNode };
			while( current.Count > 0 )
			{
				lists[current[0].Generation] = current;
				List<GraphNode> next = new List<GraphNode>();
				foreach( GraphNode node in current )
				{
					foreach( GraphNode child in node.GetChildren() )
					{
						if( child.Generation > node.Generation && !next.Contains( child ) )
						{
							next.Add( child );
						}
					}
				}
				current = next;
			}
			return lists;
		}

		/// <summary>
		/// The people of the charts' boxes, each once, in the charts' and the boxes' order
		/// (empty boxes left out).
		/// </summary>
		public static IList<IPerson> GetUniquePersons( IList<PersonPRGraph> graphs )
		{
			return GetUniquePersons( graphs, false );
		}

		/// <summary>
		/// As GetUniquePersons, of the selected boxes only.
		/// </summary>
		public static IList<IPerson> GetUniqueSelectedPersons( IList<PersonPRGraph> graphs )
		{
			return GetUniquePersons( graphs, true );
		}

		private static IList<IPerson> GetUniquePersons( IList<PersonPRGraph> graphs, bool selectedOnly )
		{
			List<IPerson> persons = new List<IPerson>();
			foreach( PersonPRGraph graph in graphs )
			{
				for( uint i = 0; i < graph.NodeCount; i++ )
				{
					PersonView view = graph[i].Value;
					if( view.Person != null && ( !selectedOnly || view.Selected ) && !persons.Contains( view.Person ) )
					{
						persons.Add( view.Person );
					}
				}
			}
			return persons;
		}

		/// <summary>
		/// The chart options the boxes were made and placed with.
		/// </summary>
		public BaseChartOptions ChartOptions
		{
			get { return chartOptions; }
		}

		/// <summary>
		/// The union of every box.
		/// </summary>
		public RectangleF BoundingRect
		{
			get
			{
				RectangleF[] bounds = new RectangleF[NodeCount];
				for( uint i = 0; i < NodeCount; i++ )
				{
					bounds[i] = this[i].Value.GetRenderedBounds();
				}
				return bounds.UnionRectangles();
			}
		}

		/// <summary>
		/// The centre of the root box, which fan charts turn about. Set, the whole graph moves so
		/// that the root box's centre comes there.
		/// </summary>
		public PointF GraphOrigin
		{
			get { return RootNode == null ? PointF.Empty : GraphicsUtils.RectangleCenter( RootNode.Value.Bounds ); }
			set
			{
				PointF origin = GraphOrigin;
				Translate( new PointF( value.X - origin.X, value.Y - origin.Y ) );
			}
		}

		/// <summary>
		/// How many generations the graph holds.
		/// </summary>
		public int GenerationCount
		{
			get { return NodeCount == 0 ? 0 : GenerationsRange().UpperRange - GenerationsRange().LowerRange + 1; }
		}

		/// <summary>
		/// Moves every box by the offset.
		/// </summary>
		public void Translate( PointF delta )
		{
			for( uint i = 0; i < NodeCount; i++ )
			{
				RectangleF bounds = this[i].Value.Bounds;
				bounds.Offset( delta );
				this[i].Value.Bounds = bounds;
			}
		}

		/// <summary>
		/// Places the boxes again as the chart type laid them out first, with the chart options'
		/// present spacing.
		/// </summary>
		internal void Relayout()
		{
			if( layout != null && RootNode != null )
			{
				layout();
			}
		}

		/// <summary>
		/// Where each box stands, by generation (in the order GetGenerationLists gives), for
		/// RestoreNodesState to put back. The chart number is the chart's among the charts one set
		/// of options yields; a graph holds one chart.
		/// </summary>
		public Dictionary<int, List<PersonViewState>> GetNodesState( ulong chartNumber )
		{
			Dictionary<int, List<PersonViewState>> state = new Dictionary<int, List<PersonViewState>>();
			foreach( KeyValuePair<int, IList<GraphNode>> generation in GetGenerationLists() )
			{
				state[generation.Key] = generation.Value.Select( node => new PersonViewState( node.Value ) ).ToList();
			}
			return state;
		}

		/// <summary>
		/// Puts the boxes back where GetNodesState found them, generation by generation, box by
		/// box in order (boxes the state does not hold stay where they are).
		/// </summary>
		public void RestoreNodesState( Dictionary<int, List<PersonViewState>> state, ulong chartNumber, ChartStateLevel chartStateLevel )
		{
			if( state == null )
			{
				return;
			}
			foreach( KeyValuePair<int, IList<GraphNode>> generation in GetGenerationLists() )
			{
				List<PersonViewState> saved;
				if( !state.TryGetValue( generation.Key, out saved ) )
				{
					continue;
				}
				for( int i = 0; i < generation.Value.Count && i < saved.Count; i++ )
				{
					saved[i].Restore( generation.Value[i].Value );
				}
			}
		}

		/// <summary>
		/// The point midway between the centres of two boxes (the first box's centre when there is
		/// no second).
		/// </summary>
		public static PointF FindMidPointBetweenNodes( GraphNode node1, GraphNode node2 )
		{
			PointF a = GraphicsUtils.RectangleCenter( node1.Value.GetRenderedBounds() );
			if( node2 == null )
			{
				return a;
			}
			PointF b = GraphicsUtils.RectangleCenter( node2.Value.GetRenderedBounds() );
			return new PointF( ( a.X + b.X ) / 2, ( a.Y + b.Y ) / 2 );
		}

		/// <summary>
		/// Drops the views of the last chart, keeps the chart's options and drawing helpers, and
		/// adds the root person's node.
		/// </summary>
		private GraphNode StartGraph( IPerson rootPerson, BaseChartOptions chartOptions,
			FontsBrushesPensAndStuff fontsBrushesPens, IGraphicsGenerator graphicsGenerator )
		{
			DisposeViews();
			this.chartOptions = chartOptions;
			this.fontsBrushesPens = fontsBrushesPens;
			this.graphicsGenerator = graphicsGenerator;
			nextViewId = 0;
			viewsDisposed = false;
			return AddRootNode( NewView( rootPerson, 1, PersonView.DirectRelationshipType.DIRECT_LINE ) );
		}

		public void Dispose()
		{
			DisposeViews();
			chartOptions = null;
			fontsBrushesPens = null;
			graphicsGenerator = null;
		}

		private void AddAncestors( GraphNode child, int ahnentafelNumber, int generations )
		{
			if( -child.Generation + 1 >= generations )
			{
				return;
			}
			IPerson person = child.Value.Person;
			IPerson[] parents = { person?.Father, person?.Mother };
			for( int i = 0; i < parents.Length; i++ )
			{
				// An unknown parent of a known person gets an empty box only when asked for.
				if( parents[i] != null || ( person != null && chartOptions.IncludeEmptyNodes ) )
				{
					int number = ahnentafelNumber * 2 + i;
					GraphNode parent = AddParent( child, NewView( parents[i], number, PersonView.DirectRelationshipType.DIRECT_ANCESTOR ) );
					AddAncestors( parent, number, generations );
				}
			}
		}

		/// <summary>
		/// The fan's centre is the middle of the root box (full circle) or of its bottom edge (half
		/// circle, the root standing on it); each ancestor generation k is a ring about that centre,
		/// its 2^k places spread evenly over the circle from the bottom (or over the upper half from
		/// the left) in Ahnentafel order, fathers' lines first, each box turned to face out from the
		/// centre. A ring lies NodeSpacing.Height beyond the one inside it (the first beyond the
		/// root's corners) and far enough out for its boxes to fit side by side. The graph is then
		/// moved so that it starts at (0, 0).
		/// </summary>
		private void LayoutFan( bool fullCircle )
		{
			float gap = chartOptions.NodeSpacing.Height;
			RectangleF rootBounds = RootNode.Value.Bounds;
			rootBounds.X = -rootBounds.Width / 2;
			rootBounds.Y = fullCircle ? -rootBounds.Height / 2 : -rootBounds.Height;
			RootNode.Value.Bounds = rootBounds;
			// The full fan spans the options' fan angle, the half fan half a circle, either centred
			// on the top.
			double sweep = fullCircle ? chartOptions.FanAngle * Math.PI / 180 : Math.PI;
			double start = -sweep / 2;

			Dictionary<int, IList<GraphNode>> generations = GetGenerationLists();
			IntRange range = GenerationsRange();
			float farthest = Math.Max( Math.Abs( rootBounds.Top ), Math.Abs( rootBounds.Bottom ) );
			float innerRadius = (float)Math.Sqrt( rootBounds.Width * rootBounds.Width / 4 + farthest * farthest );
			for( int k = 1; k <= -range.LowerRange; k++ )
			{
				float width = 0, height = 0;
				foreach( GraphNode node in generations[-k] )
				{
					width = Math.Max( width, node.Value.Bounds.Width );
					height = Math.Max( height, node.Value.Bounds.Height );
				}
				int places = 1 << k;
				float radius = Math.Max( innerRadius + gap + height / 2, ( width + gap ) * places / (float)sweep );
				foreach( GraphNode node in generations[-k] )
				{
					PersonView view = node.Value;
					int place = view.AhnentafelNumber - places;
					double angle = start + ( place + 0.5 ) * sweep / places;
					RectangleF bounds = view.Bounds;
					bounds.X = (float)( radius * Math.Sin( angle ) ) - bounds.Width / 2;
					bounds.Y = (float)( -radius * Math.Cos( angle ) ) - bounds.Height / 2;
					view.Bounds = bounds;
					view.RadianRotationAngle = (float)angle;
				}
				innerRadius = radius + height / 2;
			}

			RectangleF all = BoundingRect;
			for( uint i = 0; i < NodeCount; i++ )
			{
				RectangleF bounds = this[i].Value.Bounds;
				bounds.Offset( -all.X, -all.Y );
				this[i].Value.Bounds = bounds;
			}
		}

		/// <summary>
		/// The root person's descendants in the tree, children first, then grandchildren and so on,
		/// each once: the people a descendant chart can be narrowed to.
		/// </summary>
		public IList<IPerson> DirectDescendantsOfRoot
		{
			get
			{
				List<IPerson> descendants = new List<IPerson>();
				if( RootNode == null || RootNode.Value.Person == null )
				{
					return descendants;
				}
				List<IPerson> current = new List<IPerson> { RootNode.Value.Person };
				while( current.Count > 0 )
				{
					List<IPerson> next = new List<IPerson>();
					foreach( IPerson person in current )
					{
						foreach( IRelationship family in person.GetRelationships() )
						{
							foreach( IChild child in family.GetChildren() )
							{
								if( child.Person != null && !descendants.Contains( child.Person ) )
								{
									descendants.Add( child.Person );
									next.Add( child.Person );
								}
							}
						}
					}
					current = next;
				}
				return descendants;
			}
		}

		/// <summary>
		/// The other children of the node's parents' families, each once.
		/// </summary>
		private void AddSiblings( GraphNode node )
		{
			IPerson person = node.Value.Person;
			if( person == null )
			{
				return;
			}
			List<IPerson> added = new List<IPerson> { person };
			foreach( IRelationship family in person.GetParents() )
			{
				foreach( IChild child in family.GetChildren() )
				{
					if( child.Person != null && !added.Contains( child.Person ) )
					{
						added.Add( child.Person );
						AddSibling( node, NewView( child.Person, 0, PersonView.DirectRelationshipType.NONE ) );
					}
				}
			}
		}

		private void AddDescendants( GraphNode node, int generations )
		{
			IPerson person = node.Value.Person;
			if( person == null )
			{
				return;
			}
			foreach( IRelationship family in person.GetRelationships() )
			{
				IPerson partner = person.Equals( family.Primary ) ? family.Secondary : family.Primary;
				GraphNode partnerNode = partner != null ? AddSpouse( node, NewView( partner, 0, PersonView.DirectRelationshipType.NONE ) ) : node;
				if( node.Generation + 1 >= generations )
				{
					continue;
				}
				foreach( IChild child in family.GetChildren() )
				{
					GraphNode childNode = AddChild( node, partnerNode, NewView( child.Person, 0, PersonView.DirectRelationshipType.DIRECT_DESCENDANT ) );
					AddDescendants( childNode, generations );
				}
			}
		}

		/// <summary>
		/// The offset of each generation from first to last, each one past the one before by that
		/// generation's largest box extent plus the gap.
		/// </summary>
		private Dictionary<int, float> GenerationOffsets( int first, int last, Func<RectangleF, float> extent, float gap )
		{
			Dictionary<int, IList<GraphNode>> generations = GetGenerationLists();
			Dictionary<int, float> offsets = new Dictionary<int, float>();
			int step = first <= last ? 1 : -1;
			float offset = 0;
			for( int generation = first; generation != last + step; generation += step )
			{
				offsets[generation] = offset;
				float largest = 0;
				foreach( GraphNode node in generations[generation] )
				{
					largest = Math.Max( largest, extent( node.Value.Bounds ) );
				}
				offset += largest + gap;
			}
			return offsets;
		}

		/// <summary>
		/// Rows: generation n + 1 sits below generation n by that row's tallest box plus
		/// NodeSpacing.Width. Each person is set with the partners beside (to the right), the
		/// family's children side by side in the row below, NodeSpacing.Height apart; a person's
		/// group and the children's row are centred on each other, the wider one setting the
		/// space the person's branch takes.
		/// </summary>
		private void LayoutDescendants()
		{
			SizeF spacing = chartOptions.NodeSpacing;
			Dictionary<int, float> rowY = GenerationOffsets( 0, GenerationsRange().UpperRange, bounds => bounds.Height, spacing.Width );

			Dictionary<GraphNode, float> widths = new Dictionary<GraphNode, float>();
			MeasureBranch( RootNode, spacing.Height, widths );
			PlaceBranch( RootNode, 0, rowY, spacing.Height, widths );
		}

		private float GroupWidth( GraphNode node, float gap )
		{
			float width = node.Value.Bounds.Width;
			foreach( GraphNode spouse in node.Spouses )
			{
				width += gap + spouse.Value.Bounds.Width;
			}
			return width;
		}

		private float ChildrenWidth( GraphNode node, float gap, Dictionary<GraphNode, float> widths )
		{
			float width = 0;
			foreach( GraphNode child in node.Children )
			{
				width += ( width > 0 ? gap : 0 ) + widths[child];
			}
			return width;
		}

		private float MeasureBranch( GraphNode node, float gap, Dictionary<GraphNode, float> widths )
		{
			foreach( GraphNode child in node.Children )
			{
				MeasureBranch( child, gap, widths );
			}
			float width = Math.Max( GroupWidth( node, gap ), ChildrenWidth( node, gap, widths ) );
			widths[node] = width;
			return width;
		}

		private void PlaceBranch( GraphNode node, float left, Dictionary<int, float> rowY, float gap, Dictionary<GraphNode, float> widths )
		{
			float width = widths[node];
			float x = left + ( width - GroupWidth( node, gap ) ) / 2;
			foreach( GraphNode member in new[] { node }.Concat( node.Spouses ) )
			{
				RectangleF bounds = member.Value.Bounds;
				bounds.X = x;
				bounds.Y = rowY[member.Generation];
				member.Value.Bounds = bounds;
				x += bounds.Width + gap;
			}
			float childX = left + ( width - ChildrenWidth( node, gap, widths ) ) / 2;
			foreach( GraphNode child in node.Children )
			{
				PlaceBranch( child, childX, rowY, gap, widths );
				childX += widths[child] + gap;
			}
		}

		private PersonView NewView( IPerson person, int ahnentafelNumber, PersonView.DirectRelationshipType relationship )
		{
			RectangleF bounds = new RectangleF( PointF.Empty, chartOptions.PersonNodeSize );
			return new PersonView( person, false, null, relationship, bounds, nextViewId++, ahnentafelNumber,
				chartOptions, fontsBrushesPens, graphicsGenerator );
		}

		/// <summary>
		/// Columns: generation n sits right of generation n + 1 by that column's widest box plus
		/// NodeSpacing.Width. Rows: boxes without parents in the graph are stacked top down in
		/// father-before-mother order, NodeSpacing.Height apart; a box with parents is centred
		/// between its first and last parent.
		/// </summary>
		private void LayoutPedigree()
		{
			SizeF spacing = chartOptions.NodeSpacing;
			Dictionary<int, float> columnX = GenerationOffsets( 0, GenerationsRange().LowerRange, bounds => bounds.Width, spacing.Width );

			float nextTop = 0;
			PlaceRows( RootNode, columnX, spacing.Height, ref nextTop );
		}

		/// <summary>
		/// Rows: generation n sits above generation n + 1 by that row's tallest box plus
		/// NodeSpacing.Width, the oldest at the top. Columns: boxes without parents in the graph
		/// are set left to right in father-before-mother order, NodeSpacing.Height apart; a box
		/// with parents is centred under its first and last parent.
		/// </summary>
		private void LayoutVerticalPedigree()
		{
			SizeF spacing = chartOptions.NodeSpacing;
			Dictionary<int, float> rowY = GenerationOffsets( GenerationsRange().LowerRange, 0, bounds => bounds.Height, spacing.Width );

			float nextLeft = 0;
			PlaceColumns( RootNode, rowY, spacing.Height, ref nextLeft );
		}

		/// <summary>
		/// Rows from the oldest generation down to the youngest, each by its tallest box plus
		/// NodeSpacing.Width. The root and its ancestors are placed as the vertical pedigree; the
		/// root's partners follow the root in its row and the root's children are set below, centred
		/// on the root and its partners, each branch as in the descendant chart. The graph is then
		/// moved so that it starts at (0, 0).
		/// </summary>
		private void LayoutHourglass()
		{
			SizeF spacing = chartOptions.NodeSpacing;
			IntRange range = GenerationsRange();
			Dictionary<int, float> rowY = GenerationOffsets( range.LowerRange, range.UpperRange, bounds => bounds.Height, spacing.Width );

			float nextLeft = 0;
			PlaceColumns( RootNode, rowY, spacing.Height, ref nextLeft );

			float x = RootNode.Value.Bounds.Right + spacing.Height;
			foreach( GraphNode spouse in RootNode.Spouses )
			{
				RectangleF bounds = spouse.Value.Bounds;
				bounds.X = x;
				bounds.Y = rowY[spouse.Generation];
				spouse.Value.Bounds = bounds;
				x += bounds.Width + spacing.Height;
			}

			Dictionary<GraphNode, float> widths = new Dictionary<GraphNode, float>();
			MeasureBranch( RootNode, spacing.Height, widths );
			float groupCentre = ( RootNode.Value.Bounds.Left + x - spacing.Height ) / 2;
			float childX = groupCentre - ChildrenWidth( RootNode, spacing.Height, widths ) / 2;
			foreach( GraphNode child in RootNode.Children )
			{
				PlaceBranch( child, childX, rowY, spacing.Height, widths );
				childX += widths[child] + spacing.Height;
			}

			// The root's brothers and sisters stand left of the root in its row, nearest first.
			float siblingRight = RootNode.Value.Bounds.Left - spacing.Height;
			foreach( GraphNode sibling in RootNode.Siblings )
			{
				RectangleF bounds = sibling.Value.Bounds;
				bounds.X = siblingRight - bounds.Width;
				bounds.Y = rowY[sibling.Generation];
				sibling.Value.Bounds = bounds;
				siblingRight = bounds.Left - spacing.Height;
			}

			float minX = float.MaxValue;
			for( uint i = 0; i < NodeCount; i++ )
			{
				minX = Math.Min( minX, this[i].Value.Bounds.X );
			}
			for( uint i = 0; i < NodeCount; i++ )
			{
				RectangleF bounds = this[i].Value.Bounds;
				bounds.X -= minX;
				this[i].Value.Bounds = bounds;
			}
		}

		private void PlaceColumns( GraphNode node, Dictionary<int, float> rowY, float columnGap, ref float nextLeft )
		{
			RectangleF bounds = node.Value.Bounds;
			IList<GraphNode> parents = node.Parents;
			if( parents.Count == 0 )
			{
				bounds.X = nextLeft;
				nextLeft += bounds.Width + columnGap;
			}
			else
			{
				foreach( GraphNode parent in parents )
				{
					PlaceColumns( parent, rowY, columnGap, ref nextLeft );
				}
				RectangleF first = parents[0].Value.Bounds;
				RectangleF last = parents[parents.Count - 1].Value.Bounds;
				float centre = ( first.Left + first.Width / 2 + last.Left + last.Width / 2 ) / 2;
				bounds.X = centre - bounds.Width / 2;
			}
			bounds.Y = rowY[node.Generation];
			node.Value.Bounds = bounds;
		}

		private void PlaceRows( GraphNode node, Dictionary<int, float> columnX, float rowGap, ref float nextTop )
		{
			RectangleF bounds = node.Value.Bounds;
			IList<GraphNode> parents = node.Parents;
			if( parents.Count == 0 )
			{
				bounds.Y = nextTop;
				nextTop += bounds.Height + rowGap;
			}
			else
			{
				foreach( GraphNode parent in parents )
				{
					PlaceRows( parent, columnX, rowGap, ref nextTop );
				}
				RectangleF first = parents[0].Value.Bounds;
				RectangleF last = parents[parents.Count - 1].Value.Bounds;
				float centre = ( first.Top + first.Height / 2 + last.Top + last.Height / 2 ) / 2;
				bounds.Y = centre - bounds.Height / 2;
			}
			bounds.X = columnX[node.Generation];
			node.Value.Bounds = bounds;
		}

		private void DisposeViews()
		{
			if( viewsDisposed )
			{
				return;
			}
			viewsDisposed = true;
			for( uint i = 0; i < NodeCount; i++ )
			{
				this[i].Value.Dispose();
			}
		}
	}
}
