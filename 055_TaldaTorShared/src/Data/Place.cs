using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	/// <summary>
	/// A fact's own copy of a place: its ID, name and display name are taken at construction, so
	/// later edits change only this object, as Note does with its data.
	/// </summary>
	public class Place : TaldaTor.Shared.Place
	{
		public Place(IPlace place)
		{
			ID = place.ID;
			Name = place.Name == null ? null : new PlaceName(place.Name);
			DisplayName = place.DisplayName;
		}
	}
}
