using System.Collections.Generic;
using Fenbera.PersonModel;

namespace FTM.Data.PersonModel
{
	public static partial class MergeExtensions
	{
		/// <summary>
		/// The family relations a shared event can point at: a spouse for the affinal events, a
		/// parent for the parental ones, none for other events.
		/// </summary>
		private static IList<FamilyRelationType> GetFamilyRelationsFor(Event evt)
		{
			if (_affinalEventTypes.Contains(evt.Type))
				return new[] { FamilyRelationType.Husband, FamilyRelationType.Wife, FamilyRelationType.Spouse };
			if (_parentalEventtypes.Contains(evt.Type))
				return new[] { FamilyRelationType.Father, FamilyRelationType.Mother };
			return new FamilyRelationType[0];
		}
	}
}
