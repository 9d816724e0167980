using System.Collections.Generic;

using FTM.Data.NextDB.Managers;

using TaldaTor.Shared.Interfaces;


namespace FTM.Data
	{
	public static class DataServiceExtensions
		{
		/// <summary>
		/// PersonID.Any means "pick one for me": the first person from GetFirstPerson, given the
		/// old home person, or PersonID.None if there is nobody.
		/// </summary>
		public static PersonID SetHomePerson(this IDataService ds, PersonID newValue)
			{
			//This method is necessary if the setting the value depends upon the current value.
			var dm = (DataManager) ds;
			// Any other value, None included, is stored as given.
			if (newValue == PersonID.Any)
				{
				//let's try to pick a person; first one sorted by name
				var p = dm.NextDB.DbPersonManager.GetFirstPerson((int) ds.HomePerson);
				newValue = (p != null ? (PersonID) p.ID : PersonID.None);
				}
			ds.HomePerson = newValue;
			return newValue;
			}

		/// <summary>
		/// Same rule as SetHomePerson, applied to the current person and given the old current
		/// person.
		/// </summary>
		public static TaldaTor.Shared.Interfaces.PersonID SetCurrentPerson(this IDataService ds, TaldaTor.Shared.Interfaces.PersonID newValue)
			{
			var dm = (DataManager)ds;
			if (newValue == PersonID.Any)
				{
				//let's try to pick a person; first one sorted by name
				var p = dm.NextDB.DbPersonManager.GetFirstPerson((int)ds.CurrentPerson);
				newValue = (p != null ? (PersonID)p.ID : PersonID.None);
				}
			ds.CurrentPerson = newValue;
			return newValue;
			}

		public static void ClearChildOrdering(this IDataService dataService)
			{
			((DataManager) dataService).NextDB.DbChildRelationshipManager.ClearChildSortOrder();
			}

		/// <summary>
		/// Runs in one transaction, so if any step throws before Commit, none of the changes are
		/// kept.
		/// </summary>
		public static PersonData DeletePerson(this IDataService ds, IPerson person)
			{
			PersonData pData = null;
			DataManager dm = (DataManager) ds;
			using (var trans = dm.NextDB.BeginTransaction())
				{
				// Home and current person are moved before detaching, while the person's spouse,
				// parent and child links can still be read.
				if (ds.HomePerson == person.ID)
					{
					//let's try to pick a person; first one sorted by name
					var p = dm.NextDB.DbPersonManager.GetFirstPerson((int) ds.HomePerson);
					ds.HomePerson = (p != null ? (PersonID) p.ID : PersonID.None);
					}
				if (ds.CurrentPerson == person.ID)
					{
					//We need to find a new current person.
					PersonID newCurrent = FindNextOfKin(person, ds);
					// If no next of kin is found, the first other person sorted by name is picked, or none.
					if (newCurrent.IsValid)
						{
						ds.CurrentPerson = newCurrent;
						}
					else
						{
						var first = dm.NextDB.DbPersonManager.GetFirstPerson((int) ds.CurrentPerson);
						ds.CurrentPerson = (first != null ? (PersonID) first.ID : PersonID.None);
						}
					}
				//Before removing the person, detach them from everyone
				foreach (IRelationship r in person.GetRelationships(false))
					{
					r.DetachSpouse(person, ds);
					}
				foreach (IRelationship r in person.GetParents())
					{
					r.DetachChild(person, ds);
					}
				pData = ds.People.Delete(person);
				trans.Commit();
				}
			return pData;
			}

		/// <summary>
		/// Order of choice is spouse, then father, then mother, then a child, then the home person.
		/// Returns 0 when the only fallback would be the person being deleted.
		/// </summary>
		private static PersonID FindNextOfKin(IPerson person, IDataService dataManager)
			{
			PersonID nextKin = (PersonID) 0;
			List<IChild> children = new List<IChild>(person.GetChildren());
			if (person.Spouse != null)
				{
				nextKin = person.Spouse.ID;
				}
			else if (person.Father != null)
				{
				nextKin = person.Father.ID;
				}
			else if (person.Mother != null)
				{
				nextKin = person.Mother.ID;
				}
			else if (children.Count > 0)
				{
				//Default to the first child
				PersonID homePerson = dataManager.HomePerson;
				// Children are sorted by birth date, so the earliest-born child is the default.
				children.Sort(new ChildDateComparer(FactTypeID.Birth));
				IChild defaultChild = children[0];
				foreach (IChild child in children)
					{
					var kinship = dataManager.Kinship.CalculateKinship(homePerson, child.Person.ID);
					// A child who is an ancestor of the home person is chosen over the
					// earliest-born one.
					if (dataManager.Kinship.IsAncestor(kinship))
						{
						defaultChild = child;
						break;
						}
					}
				nextKin = defaultChild.Person.ID;
				}
			else
				{
				//The default is the home person unless they themselves are deleted
				nextKin = (dataManager.HomePerson == person.ID ? (PersonID) 0 : dataManager.HomePerson);
				}
			//One last sanity check
			if (nextKin == person.ID)
				{
				// If the chosen kin is the person being deleted, fall back to the home person, or
				// to 0 if that is also this person.
				nextKin = (dataManager.HomePerson == person.ID ? (PersonID) 0 : dataManager.HomePerson);
				}
			return nextKin;
			}

		/// <summary>
		/// The tree service as the DataManager that implements it; null for another implementation.
		/// </summary>
		public static DataManager AsDataManager(this IDataService service)
			{
			return service as DataManager;
			}
		}
	}
