using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// Base of the citation managers of one container record (a relationship, a fact): keeps the
	/// container and the managers provider for the subclass, which lists and edits the citations;
	/// Count is what the subclass counts.
	/// </summary>
	internal abstract class FtmCitationManager<DBT> : CitationManager where DBT : DB.IDbDataObject
	{
		protected readonly BaseManaged23<DBT> _container;
		protected readonly IManagersProvider _managersProvider;

		/// <summary>
		/// A null cache keeps no citations between calls.
		/// </summary>
		protected FtmCitationManager(BaseManaged23<DBT> container, IManagersProvider managersProvider, MyCache<ICitation> cache)
			: base(cache)
		{
			_container = container;
			_managersProvider = managersProvider;
		}

		public override int Count => GetCount();

		protected abstract int GetCount();

		/// <summary>
		/// The citation of this container with the same text and master source, or null.
		/// </summary>
		public override ICitation FindCitation(ICitation testCitation)
		{
			return Find(c => c.CitationText == testCitation.CitationText && Equals(c.Master, testCitation.Master));
		}
	}
}
