/*
 * Compares facts by their places through a PlaceComparer built with the reverse flag. A null fact
 * counts as a null place, so PlaceComparer decides where nulls sort.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
	public class FactPlaceComparer : IComparer<IFact>
	{
		private PlaceComparer _placeComparer;

		public FactPlaceComparer() : this(false)
		{
		}
		public FactPlaceComparer(bool reverse)
		{
			_placeComparer = new PlaceComparer(reverse);
		}
		#region IComparer<IFact> Members
		public int Compare(IFact x, IFact y)
		{
			IPlace p1 = x == null ? null : x.Place;
			IPlace p2 = y == null ? null : y.Place;
			return _placeComparer.Compare(p1, p2);
		}
		#endregion
	}
}
