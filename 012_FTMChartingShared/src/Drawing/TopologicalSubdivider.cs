using System;
using System.Collections.Generic;
using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Cuts an area (a chart's bounds) into a grid of sections so that line paths and clip regions
	/// are built and drawn per section, and only for the sections a page shows.
	/// </summary>
	public class TopologicalSubdivider : IDisposable
	{
		/// <summary>
		/// Section size in inches.
		/// </summary>
		public static readonly SizeF DEFAULT_SIZE = new SizeF( 8.0f, 8.0f );

		private readonly List<RectangleF> sections = new List<RectangleF>();

		/// <summary>
		/// Splits area into columns and rows of sectionSize (the last ones reach just past the
		/// area); an empty area gets one section of its own bounds.
		/// </summary>
		public void Subdivide( RectangleF area, SizeF sectionSize )
		{
			sections.Clear();
			int columns = Math.Max( 1, (int)Math.Ceiling( area.Width / sectionSize.Width ) );
			int rows = Math.Max( 1, (int)Math.Ceiling( area.Height / sectionSize.Height ) );
			for( int row = 0; row < rows; row++ )
			{
				for( int column = 0; column < columns; column++ )
				{
					sections.Add( new RectangleF( area.X + column * sectionSize.Width, area.Y + row * sectionSize.Height,
						sectionSize.Width, sectionSize.Height ) );
				}
			}
		}

		public RectangleF this[int index]
		{
			get { return sections[index]; }
		}

		/// <summary>
		/// The indices of the sections that meet rect.
		/// </summary>
		public List<int> GetSubdivisionsIndices( RectangleF rect )
		{
			List<int> indices = new List<int>();
			for( int i = 0; i < sections.Count; i++ )
			{
				if( sections[i].IntersectsWith( rect ) )
				{
					indices.Add( i );
				}
			}
			return indices;
		}

		public void Dispose()
		{
			sections.Clear();
		}
	}
}
