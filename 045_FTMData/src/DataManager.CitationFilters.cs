using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public sealed partial class DataManager
	{
		/// <summary>
		/// Citations the person is linked to.
		/// </summary>
		private class CitationPersonFilter : IFilter<ICitation>
		{
			private readonly IManagersProvider _managersProvider;
			private readonly PersonID _id;

			public CitationPersonFilter(IManagersProvider managersProvider, PersonID id)
			{
				_managersProvider = managersProvider;
				_id = id;
			}

			public bool Match(ICitation c)
			{
				IDbSource dbSource = _managersProvider.NextDB.DbCitationManager.Get((int)c.ID);
				return dbSource != null && _managersProvider.NextDB.DbPersonManager.GetAssociatedPeople(dbSource).Any(p => p.ID == (int)_id);
			}

			public IList<ICitation> GetAll()
			{
				return _managersProvider.CitationManager.FindAll(Match);
			}
		}

		/// <summary>
		/// Citations the media item is attached to directly.
		/// </summary>
		private class CitationMediaFilter : IFilter<ICitation>
		{
			private readonly IManagersProvider _managersProvider;
			private readonly MediaID _id;

			public CitationMediaFilter(IManagersProvider managersProvider, MediaID id)
			{
				_managersProvider = managersProvider;
				_id = id;
			}

			public bool Match(ICitation c)
			{
				return ((IMediaContainer)c).Media.Get(_id) != null;
			}

			public IList<ICitation> GetAll()
			{
				return _managersProvider.CitationManager.FindAll(Match);
			}
		}
	}
}
