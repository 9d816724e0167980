using System.Linq;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;


namespace FTM.Data
	{
	public static class RelationshipExtensions
		{
		public static void DetachSpouse(this IRelationship union, IPerson spouse, IDataService manager)
			{
			// The person must be one of the union's two spouses.
			if (!spouse.Equals(union.Primary) && !spouse.Equals(union.Secondary))
				throw new System.InvalidOperationException();
			//First, find out what the gender of the spouse is. It determines the disposition of the relationship
			string spouseGender = (spouse.Equals(union.Primary) ? "H" : "W");
			using (var trans = new FtmTransactionScope())
				{
				//If the spouse's preferred relationship is this one, change the preferred relationship
				if (ID.Get<RelationshipID>(spouse.GetPreferredRelationship()) == union.ID)
					{
					// Changed before the detach, while the spouse is still in the union.
					spouse.SetPreferredRelationship(FindNewPreferredSpouse(spouse, union.ID));
					}

				//Get the surviving spouse
				IPerson survivor = GetRemainingSpouse(union, spouse);
				//Remove the spouse in this union
				manager.Kinship.DetachSpouse(spouseGender, union);
				int childrenCount = union.GetChildren(true).Count;
				int otherfacts = union.Facts.Count + ((union as INoteContainer).Notes.Count) + ((union as IMediaContainer).Media.Count);
				// The union is dropped when it has no children and no facts, notes or media, or
				// when one child is left and there is no other spouse.
				if (childrenCount == 0 && otherfacts == 0 || childrenCount == 1 && survivor == null)
					{
					//If nothing else keeps the union alive, do more clean-up
					if (survivor != null)
						{
						if (ID.Get<RelationshipID>(survivor.GetPreferredRelationship()) == union.ID)
							{
							survivor.SetPreferredRelationship(FindNewPreferredSpouse(survivor, union.ID));
							}
						// The surviving spouse is detached as well, with the opposite gender code.
						manager.Kinship.DetachSpouse(KinshipRole.ReverseGender(spouseGender), union);
						}
					//Remove all the children from the union
					foreach (IChild child in union.GetChildren(true))
						{
						IPerson person = child.Person;
						if (person != null)
							{
							// Each child gets a new preferred parents union before being removed,
							// so none keeps pointing at the deleted union.
							if (ID.Get<RelationshipID>(person.GetPreferredParents()) == union.ID)
								{
								person.SetPreferredParents(FindNewPreferrredParents(person, union.ID));
								}
							union.RemoveChild(person);
							}
						}
					//Finally, delete the union
					manager.Relationships.Delete(union);
					}
				trans.Complete();
				}
			}

		/// <summary>
		/// Returns the child as read again from People after the change.
		/// </summary>
		public static IPerson DetachChild(this IRelationship union, IPerson child, IDataService manager)
			{
			using (var trans = new FtmTransactionScope())
				{
				//First, break the relationship between the child and the union
				if (ID.Get<RelationshipID>(child.GetPreferredParents()) == union.ID)
					{
					child.SetPreferredParents(FindNewPreferrredParents(child, union.ID));
					}
				union.RemoveChild(child);
				//Next, if there are no attached children, get rid of the union and set the parents
				if (!HasAttachments(union) && !HasSiblings(union) && (union.Primary == null || union.Secondary == null))
					{
					//This one is single parent
					IPerson parent = union.Primary ?? union.Secondary;
					if (parent != null)
						{
						string g = (parent.Equals(union.Primary) ? "H" : "W");
						if (ID.Get<RelationshipID>(parent.GetPreferredRelationship()) == union.ID)
							{
							parent.SetPreferredRelationship(FindNewPreferredSpouse(parent, union.ID));
							}
						manager.Kinship.DetachSpouse(g, union);
						}
					//Remove all the children from the union
					foreach (IChild unionChild in union.GetChildren(true))
						{
						IPerson c = unionChild.Person;
						if (c != null)
							{
							if (ID.Get<RelationshipID>(c.GetPreferredParents()) == union.ID)
								{
								c.SetPreferredParents(FindNewPreferrredParents(c, union.ID));
								}
							union.RemoveChild(c);
							}
						}
					//Finally, delete the union
					manager.Relationships.Delete(union);
					}
				trans.Complete();
				}
			// The child is fetched again so the caller gets the state after the union changes.
			return manager.People.Get(child.ID);
			}

		#region Helper Methods...

		/// <summary>
		/// May return null when the person has no other union.
		/// </summary>
		private static IRelationship FindNewPreferredSpouse(IPerson person, RelationshipID exclude)
			{
			return person.GetRelationships(false).FirstOrDefault(rel => rel.ID != exclude);
			}

		private static IRelationship FindNewPreferrredParents(IPerson person, RelationshipID exclude)
			{
			return person.GetParents().FirstOrDefault(rel => rel.ID != exclude);
			}

		private static IPerson GetRemainingSpouse(IRelationship r, IPerson exclude)
			{
			// Compares with Equals. If both sides are exclude or null, the result is Secondary.
			return (!exclude.Equals(r.Primary) ? r.Primary : r.Secondary);
			}

		private static bool HasAttachments(IRelationship r)
			{
			return (r as INoteContainer).Notes.Count > 0 || r.Facts.Count > 0 || (r as IMediaContainer).Media.Count > 0;
			}

		private static bool HasSiblings(IRelationship r)
			{
			return r.GetChildren(true).Count > 0;
			}

		#endregion
		}
	}
