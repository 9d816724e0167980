/*
 * Scores how alike two events are. It returns 0 when either input isn't an Event and -1 when the
 * event types differ. Otherwise it returns a weighted sum of type, date, place and target-person
 * scores, each taken from the supplied compare service.
 */
using System.Linq;
using Fenbera.PersonModel;
using RecordLinkage;

namespace FTM.Data.PersonModel
{
	public class PMEventMatchAlgorithm : MatchAlgorithm
	{
		/// <summary>
		/// The four weights sum to 1.0, and the event's target person counts most.
		/// </summary>
		private float _weightType = 0.3f;
		private float _weightDate = 0.2f;
		private float _weightPlace = 0.1f;
		private float _weightTarget = 0.4f;

		public override float Compare<T, TC>(IEntityCompareService service, T x, T y, TC contextX, TC contextY)
		{
			var ex = x as Fenbera.PersonModel.Event;
			var ey = y as Fenbera.PersonModel.Event;

			if (ex == null || ey == null)
				return 0f;

			// no matter what data is in the event, it must be of the same event type.
			if (ex.Type != ey.Type)
			{
				// Returning -1 rather than 0 ranks a type mismatch below a non-event input.
				return -1;
			}

			// non tagged object types must be decided on the type as well (they don't tell us much).
			float typeScore = 1.0f;
			// For every other type, typeScore stays 1.0, so an equal type alone adds 0.3.
			if (ex.Type == EventType.EntityAttribute || ey.Type == EventType.EntityAttribute)
			{
				typeScore = service.Compare(ex.TypeString, ey.TypeString, (object)null, (object)null, (object)null);
			}

			float dateScore = service.Compare(ex.Date, ey.Date, default(TC), default(TC), "Date");
			float placeScore = service.Compare(ex.Place, ey.Place, default(TC), default(TC), "Place");

			// When either event lacks a target, or either target person can't be found,
			// targetScore stays 1.0 and adds the full 0.4.
			float targetScore = 1.0f;
			if (ex.TargetGid != null && ey.TargetGid != null)
			{
				if (contextX is Container containerX && contextY is Container containerY)
				{

					Person px = containerX.GetPerson(ex.TargetGid);
					Person py = containerY.GetPerson(ey.TargetGid);
					if (px != null && py != null)
					{
						// Only the first name counts, with its parts joined without separators; a
						// person with no names gives null.
						string nx = px.Names.Select(n => n.Given + n.Surname + n.Suffix).FirstOrDefault();
						string ny = py.Names.Select(n => n.Given + n.Surname + n.Suffix).FirstOrDefault();

						targetScore = service.Compare(nx, ny, default(TC), default(TC), "Name");
					}
				}
            }

			// With type 1, date 0.5, place 0 and target 1, the result is 0.3 + 0.1 + 0 + 0.4 =
			// 0.8.
			return (float) (
				(dateScore * _weightDate) + 
				(placeScore * _weightPlace) + 
				(typeScore * _weightType) +
                (targetScore * _weightTarget)
				);
		}
	}
}
