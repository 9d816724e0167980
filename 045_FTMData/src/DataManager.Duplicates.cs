using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public sealed partial class DataManager
	{
		/// <summary>
		/// Whether a duplicate found for a person may be offered for merging with it: not the
		/// person itself, its spouse, nor one of its ancestors or descendants, since a merge with
		/// any of those would make the person its own relative.
		/// </summary>
		public bool ValidateSelectedPerson(IPerson person, IPerson duplicate)
		{
			if (person.ID == duplicate.ID || (person.Spouse != null && person.Spouse.ID == duplicate.ID))
				return false;
			IKinship kinship = Kinship.CalculateKinship(person.ID, duplicate.ID);
			return kinship == null || !(Kinship.IsAncestor(kinship) || Kinship.IsDescendant(kinship));
		}
	}
}
