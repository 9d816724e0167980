/*
 * Orders facts for a timeline. Null facts sort last. A birth or christening on either side decides
 * by fact type alone, ignoring dates; otherwise dates decide, and fact type breaks ties.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public class ChronologicalFactComparer : IComparer<IFact>
	{
		private IComparer<FactTypeID> _comparer = new ChronologicalFactTypeComparer();
		private IComparer<IFact> _dateComparer = new FactDateComparer();

		#region IComparer<IFact> Members
		public int Compare(IFact x, IFact y)
		{
			if (x == null && y == null)
				return 0;
			if (x == null)
				return 1;
			if (y == null)
				return -1;
			// So even a dated wedding sorts after an undated birth.
			if (x.Type.ID == FactTypeID.BirthEvent || x.Type.ID == FactTypeID.ChristeningEvent ||
				y.Type.ID == FactTypeID.BirthEvent || y.Type.ID == FactTypeID.ChristeningEvent)
			{
				return _comparer.Compare(x.Type.ID, y.Type.ID);
			}
			int c = _dateComparer.Compare(x, y);
			if (c == 0)
			{
				c = _comparer.Compare(x.Type.ID, y.Type.ID);
			}
			return c;
		}
		#endregion
	}
}
