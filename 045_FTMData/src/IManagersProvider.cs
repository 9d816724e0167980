/*
 * Hands out one manager per kind of genealogy record, together with the underlying NextDB
 * database, the home person and the read-only state.
 */
using FTM.Data.NextDB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public interface IManagersProvider
	{
		bool IsReadOnly { get; }

		/// <summary>
		/// Read-only state is offered both as a property and as a checking method.
		/// </summary>
		bool CheckReadOnly();

		IFtmDatabaseNext NextDB { get; }

		FactManager FactManager { get; }

		PlaceManager PlaceManager { get; }

		RelationshipManager RelationshipManager { get; }

		PersonManager PersonManager { get; }

		CitationManager CitationManager { get; }

		SourceManager SourceManager { get; }

		MediaManager MediaManager { get; }

		FactTypeManager FactTypeManager { get; }

		RepositoryManager RepositoryManager { get; }

		FtmChildRelationshipManager FtmChildRelationshipManager { get; }

		NoteManager NoteManager { get; }

		TaskManager TaskManager { get; }

		PersonID HomePerson { get; }

		IKinshipManager KinshipManager { get; }
	}
}
