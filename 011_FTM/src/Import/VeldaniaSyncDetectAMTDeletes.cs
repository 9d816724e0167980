/*
 * Walks a sync project's object tree and collects a hash string for each item whose Operation is
 * Delete, covering top-level artifacts, repositories, sources and people, plus the children of
 * people that are not themselves deleted. GetDeletesList is the entry point: it runs the private
 * walk and, if anything throws, stores the exception in the sync manager's Error property instead
 * of rethrowing. Every hash comes from a static helper on VeldaniaSyncExportProvider, keyed by the
 * item's AmtId. The caller gets null both when nothing was deleted and when the walk failed.
 */
using System.Collections.Generic;
using FTM.Data.NextDB;
using FTM.Export;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager;

namespace FTM.Import
{
	/// <summary>
	/// Uses the sync project to find the items that no longer exist in AMT.
	/// </summary>
	public class VeldaniaSyncDetectAMTDeletes
	{
		private Project _project;
		private SyncManager _syncManager;
		private IFtmDatabaseNext _ftmDatabase;

		public Project Project => _project;

		public VeldaniaSyncDetectAMTDeletes(Project project, SyncManager syncManager, IFtmDatabaseNext ftmDatabase)
		{
			_project = project;
			_syncManager = syncManager;
			_ftmDatabase = ftmDatabase;
		}

		/// <summary>
		/// A null result is ambiguous, so callers must check _syncManager.Error to tell a failure
		/// from a project with no deletes.
		/// </summary>
		public List<string> GetDeletesList()
		{
			try
			{
				return DoAmtDeletesList();
			}
			catch (System.Exception ex)
			{
				_syncManager.Error = ex;
			}
			return null;
		}

		/// <summary>
		/// Collections are visited in a fixed order (artifacts, repositories, sources, people), so
		/// the hashes appear in the list in that order.
		/// </summary>
		private List<string> DoAmtDeletesList()
		{
			var idList = new List<string>();
			// Each collection is guarded against null and emptiness, so a project with missing
			// collections is simply skipped rather than throwing.
			if(_project.Artifacts != null
				&& _project.Artifacts.Count > 0)
			{
				foreach (var artifact in _project.Artifacts)
				{
					if (artifact.Operation == OperationType.Delete)
					{
						idList.Add(VeldaniaSyncExportProvider.GetDeletedArtifactHash(artifact.AmtId));
					}
				}
			}
			if (_project.Repositories != null
				&& _project.Repositories.Count > 0)
			{
				foreach (var repo in _project.Repositories)
				{
					if (repo.Operation == OperationType.Delete)
					{
						idList.Add(VeldaniaSyncExportProvider.GetDeletedRepositoryHash(repo.AmtId));
					}
				}
			}
			if (_project.Sources != null
				&& _project.Sources.Count > 0)
			{
				foreach (var source in _project.Sources)
				{
					if (source.Operation == OperationType.Delete)
					{
						idList.Add(VeldaniaSyncExportProvider.GetDeletedSourceHash(source.AmtId));
					}
				}
			}
			if (_project.People != null
				&& _project.People.Count > 0)
			{
				foreach (var person in _project.People)
				{
					// A deleted person adds only its own hash. Its weblinks, facts, relationships,
					// note, citations and artifact references are never visited because they sit
					// in the else branch.
					if (person.Operation == OperationType.Delete)
					{
						idList.Add(VeldaniaSyncExportProvider.GetDeletedPersonHash(person.AmtId));
					}
					else
					{
						if(person.Weblinks != null
							&& person.Weblinks.Count > 0)
						{
							foreach (var weblinks in person.Weblinks)
							{
								if (weblinks.Operation == OperationType.Delete)
								{
									idList.Add(VeldaniaSyncExportProvider.GetDeletedWebLinkHash(weblinks.AmtId));
								}
							}
						}
						if(person.Facts != null
							&& person.Facts.Count > 0)
						{
							foreach (var fact in person.Facts)
							{
								if(fact.Operation == OperationType.Delete)
								{
									idList.Add(VeldaniaSyncExportProvider.GetDeletedFactHash(fact.AmtId));
								}
							}
						}
						if(person.Relationships != null
							&& person.Relationships.Count > 0)
						{
							foreach (var rel in person.Relationships)
							{
								if(rel.Operation == OperationType.Delete)
								{
									idList.Add(VeldaniaSyncExportProvider.GetDeletedRelationshipHash(rel.AmtId));
								}
							}
						}
						// The note is a single object rather than a collection, so it needs only a
						// null check before its Operation is read.
						if(person.Note != null
							&& person.Note.Operation == OperationType.Delete)
						{
							idList.Add(VeldaniaSyncExportProvider.GetDeletedPersonNoteHash(person.Note.AmtId));
						}
						if(person.Citations != null
							&& person.Citations.Count > 0)
						{
							foreach (var cit in person.Citations)
							{
								// Citations follow the same rule as people: a deleted citation
								// adds its own hash and skips its references. Only references of
								// surviving citations are checked.
								if(cit.Operation == OperationType.Delete)
								{
									idList.Add(VeldaniaSyncExportProvider.GetDeletedPersonCitationHash(cit.AmtId));
								}
								else if(cit.References != null
									&& cit.References.Count > 0)
								{
									foreach (var citref in cit.References)
									{
										if(citref.Operation == OperationType.Delete)
										{
											idList.Add(VeldaniaSyncExportProvider.GetDeletedCitationReferenceHash(citref.AmtId));
										}
									}
								}
							}
						}
						// Artifacts under a person are never hashed themselves; only their person,
						// fact and citation references are. Each of those is hashed from the pair
						// of the artifact's AmtId and the reference's AmtId.
						if(person.Artifacts != null
							&& person.Artifacts.Count > 0)
						{
							foreach (var art in person.Artifacts)
							{
								if(art.PersonReferences != null
									&& art.PersonReferences.Count > 0)
								{
									foreach (var perref in art.PersonReferences)
									{
										if(perref.Operation == OperationType.Delete)
										{
											idList.Add(VeldaniaSyncExportProvider.GetDeletedMediaReferenceHash(art.AmtId, perref.AmtId));
										}
									}
								}
								if(art.FactReferences != null
									&& art.FactReferences.Count > 0)
								{
									foreach (var factref in art.FactReferences)
									{
										if(factref.Operation == OperationType.Delete)
										{
											idList.Add(VeldaniaSyncExportProvider.GetDeletedMediaReferenceHash(art.AmtId, factref.AmtId));
										}
									}
								}
								if(art.CitationReferences != null
									&& art.CitationReferences.Count > 0)
								{
									foreach (var citref in art.CitationReferences)
									{
										if(citref.Operation == OperationType.Delete)
										{
											idList.Add(VeldaniaSyncExportProvider.GetDeletedMediaReferenceHash(art.AmtId, citref.AmtId));
										}
									}
								}
							}
						}
					}
				}
			}
			// An empty list is turned into null, matching the value GetDeletesList returns on
			// error.
			if(idList.Count > 0)
			{
				return idList;
			}
			return null;
		}
	}
}
