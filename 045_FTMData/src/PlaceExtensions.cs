using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;


namespace FTM.Data
	{
	public static class PlaceExtensions
		{
		/// <summary>
		/// Returns the place that now holds the name. This is the existing place when the name was
		/// already in use, otherwise this same place.
		/// </summary>
		public static IPlace EditName(this IPlace place, IPlaceName newPlacename, IDataService manager)
			{
			var existing = manager.Places.Find(newPlacename);
			if (existing != null)
				{
				//We are renaming the place to the name of an existing place.
				//This means we should change the place of the affected usage to the other place, not just edit the place name. 
				PlaceID ourId = place.ID;
				// Renaming a place to its own existing name goes on to the plain rename path
				// below.
				if (!ourId.Equals( existing.ID))
					{
					//This is a real transfer
					foreach (object fr in manager.Places.GetReferences(place, false))
						{
						//Only change a fact. A relationship really has nothing that needs updating
						if (fr is IFact)
							{
							// Facts are moved to the existing place before the original is
							// deleted, so no fact is left pointing at a deleted place.
							BusinessRules.Facts.EditFact((IFact) fr, new FactData {Place = existing}, FactMember.Place, manager);
							}
						}
					//Now delete the original place.
					manager.Places.Delete(place);
					return existing;
					}
				}
			//If it isn't an existing place, then just change the name and change all the references
			place.Name = newPlacename;
			foreach (object fr in manager.Places.GetReferences(place, false))
				{
				//Only change a fact. A relationship really has nothing that needs updating
				if (fr is IFact)
					{
					// The fact is edited again with the same place, so the rename passes through
					// the fact-edit rules.
					BusinessRules.Facts.EditFact((IFact) fr, new FactData {Place = place}, FactMember.Place, manager);
					}
				}
			return place;
			}

		/// <summary>
		/// Moves every reference from src onto dest and then deletes src. When dest is src, nothing
		/// is done.
		/// </summary>
		public static void ReplaceWith( this IPlace src, IPlace dest, TaldaTor.Shared.PlaceManager places)
			{
			if (dest.ID == src.ID)
				return;
			foreach (object fr in places.GetReferences(src, false))
				{
				//Only change a fact. A relationship really has nothing that needs updating
				if (fr is IFact)
					((IFact) fr).Place = dest;
				}
			places.Delete(src);
			}
		}
	}
