using System.Collections.Generic;

namespace FTM.Charting.Shared.Views.Person
{
	/// <summary>
	/// Orders person boxes top to bottom (then left to right).
	/// </summary>
	public class PersonViewVerticalComparer : IComparer<PersonView>
	{
		public int Compare( PersonView a, PersonView b )
		{
			int result = a.Bounds.Y.CompareTo( b.Bounds.Y );
			return result != 0 ? result : a.Bounds.X.CompareTo( b.Bounds.X );
		}
	}

	/// <summary>
	/// Orders person boxes left to right (then top to bottom).
	/// </summary>
	public class PersonViewHorizontalComparer : IComparer<PersonView>
	{
		public int Compare( PersonView a, PersonView b )
		{
			int result = a.Bounds.X.CompareTo( b.Bounds.X );
			return result != 0 ? result : a.Bounds.Y.CompareTo( b.Bounds.Y );
		}
	}
}
