/*
 * Compares two genders by their ValueString through the service's "Gender" comparison, and scores
 * 0 when either input isn't a Gender.
 */
using Fenbera.PersonModel;
using RecordLinkage;

namespace FTM.Data.PersonModel
{
	public class PMGenderMatchAlgorithm : MatchAlgorithm
	{
		public override float Compare<T, TC>(IEntityCompareService service, T x, T y, TC contextX = default(TC), TC contextY = default(TC))
		{
			var gx = x as Gender;
			var gy = y as Gender;
			if (gx == null || gy == null)
				return 0f;

			return service.Compare(gx.ValueString, gy.ValueString, default(TC), default(TC), "Gender");
		}
	}
}
