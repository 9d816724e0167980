/*
 * Compares two names by joining given name, surname and suffix without separators and passing both
 * strings to the service's "Name" comparison; input that isn't a Name scores 0.
 */
using Fenbera.PersonModel;
using RecordLinkage;

namespace FTM.Data.PersonModel
{
	public class PMNameMatchAlgorithm : MatchAlgorithm
	{
		public override float Compare<T, TC>(IEntityCompareService service, T x, T y, TC contextX = default(TC), TC contextY = default(TC))
		{
			var nx = x as Name;
			var ny = y as Name;
			if (nx == null || ny == null)
				return 0f;

			return service.Compare(string.Format("{0}{1}{2}", nx.Given, nx.Surname, nx.Suffix), string.Format("{0}{1}{2}", ny.Given, ny.Surname, ny.Suffix), default(TC), default(TC), "Name");
		}
	}
}
