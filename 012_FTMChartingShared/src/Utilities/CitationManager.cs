using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
	/// <summary>
	/// Numbers the source citations a chart shows as footnotes, in the order they are met; Reset
	/// starts the numbering over for a new chart.
	/// </summary>
	public class CitationManager
	{
		private readonly Dictionary<ICitation, int> numbers = new Dictionary<ICitation, int>();

		public int GetFootnoteNumber( ICitation citation )
		{
			lock( numbers )
			{
				int number;
				if( !numbers.TryGetValue( citation, out number ) )
				{
					number = numbers.Count + 1;
					numbers.Add( citation, number );
				}
				return number;
			}
		}

		public void Reset()
		{
			lock( numbers )
			{
				numbers.Clear();
			}
		}
	}
}
