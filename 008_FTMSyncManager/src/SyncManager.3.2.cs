using System;
using System.Collections.Generic;
using System.Linq;

using FTM.Data.DF.Sync;
using DFDataModel = FTM.Data.DF.Sync.DataObjects;

using FTM.Data.NextDB;
using FTM.Data.NextDB.RectypeObjects;

using FTM.Services.Data;

using FTM.Sync.Data;
using FTM.Sync.Mapping;
using FTM.Sync.Shared;

using FTM.Shared;

using FTM.Sync;

using ATMDataModel = FTM.Sync.BRATAVO.ATMDataModel;
using FTMDataModel = FTM.Sync.Data;

using FTM.Environment;
using TaldaTor.Shared;
using System.Windows.Forms;

using LanguageManager = FTM.GlobalResources.Language.LanguageManager;
using System.Threading.Tasks;

namespace FTM.Sync.Manager
{
	public partial class SyncManager : IDisposable
	{
		#region Build Artifact Reference
		/// <summary>
		/// Groups citation, fact and person references by their online AmtId, so all references to
		/// one media item end up in a single ArtifactReference. References of any other type are
		/// ignored. Returns an empty list when there is no sync database or when references is
		/// null.
		/// </summary>
		private List<FTMDataModel.ArtifactReference> BuildArtifactReferences(IEnumerable<DFDataModel.ArtifactReference> references)
		{
			if (!IsSyncDataBaseExists())
				return new List<FTMDataModel.ArtifactReference>();

			var referencesMap = new Dictionary<string, FTMDataModel.ArtifactReference>();

			if (references == null)
				return referencesMap.Values.ToList();

			FTMDataModel.ArtifactReference artifactReferenceFTM = null;

			foreach (var reference in references.Where(r => r.Type == (int)Data.ArtifactReferenceType.Citation))
			{
				if (!referencesMap.TryGetValue(reference.AmtId, out artifactReferenceFTM))
				{
					// Only the citation pass sets Id on a new ArtifactReference. If an AmtId
					// appears first in the fact or person pass, its Id stays unset.
					artifactReferenceFTM = new FTMDataModel.ArtifactReference
					{
						Id = reference.FtmId,
						AmtId = reference.AmtId,
						ClientId = reference.FtmId
					};

					referencesMap.Add(reference.AmtId, artifactReferenceFTM);
				}
				// The online id of the owning citation is used when one is mapped. Otherwise the
				// artifact's own AmtId stands in, and the same fallback is used for facts and
				// people below.
				var citationAmtId = dataProvider.SyncCitationProvider.GetAmtIds(reference.OwnerId)?.FirstOrDefault();
				artifactReferenceFTM.AddCitationReference(new FTMDataModel.CitationReference
				{
					Id = reference.FtmId,
					AmtId = citationAmtId ?? reference.AmtId,
					CitationId = reference.OwnerId.ToString(),
					ClientId = reference.FtmId
				});
			}
			foreach (var reference in references.Where(r => r.Type == (int)Data.ArtifactReferenceType.Fact))
			{
				if (!referencesMap.TryGetValue(reference.AmtId, out artifactReferenceFTM))
				{
					artifactReferenceFTM = new FTMDataModel.ArtifactReference();
					artifactReferenceFTM.AmtId = reference.AmtId;
					artifactReferenceFTM.ClientId = reference.FtmId;

					referencesMap.Add(reference.AmtId, artifactReferenceFTM);
				}
				var amtIdFact = dataProvider.SyncFactProvider.GetFactAmtId(reference.FtmId);
				artifactReferenceFTM.AddFactReference(new FTMDataModel.FactReference
				{
					Id = reference.FtmId,
					AmtId = amtIdFact ?? reference.AmtId,
					FactId = reference.OwnerId.ToString(),
					ClientId = reference.FtmId
				});
			}
			foreach (var reference in references.Where(r => r.Type == (int)Data.ArtifactReferenceType.Person))
			{
				if (!referencesMap.TryGetValue(reference.AmtId, out artifactReferenceFTM))
				{
					artifactReferenceFTM = new FTMDataModel.ArtifactReference
					{
						AmtId = reference.AmtId,
						ClientId = reference.FtmId
					};

					referencesMap.Add(reference.AmtId, artifactReferenceFTM);
				}
				// For person references, Id holds the owner person id, not the reference's FtmId
				// as in the other two passes.
				var amtIdPerson = dataProvider.SyncPersonProvider.GetPersonAmtId(reference.OwnerId);
				artifactReferenceFTM.AddPersonReference(new FTMDataModel.PersonReference
				{
					AmtId = amtIdPerson ?? reference.AmtId,
					Id = reference.OwnerId.ToString(),
					ClientId = reference.FtmId
				});
			}

			return referencesMap.Values.ToList();
		}
		#endregion Build Artifact Reference

		#region get data
		/// <summary>
		/// get the media ftm id for amt id
		/// </summary>
		/// <param name="amtId"></param>
		/// <returns></returns>
		public string GetMediaFtmId(string amtId)
		{
			if (!IsSyncDataBaseExists())
				return String.Empty;

			return dataProvider.SyncArtifactProvider.GetItemFtmId(amtId) ?? String.Empty;
		}

		public List<FTMDataModel.Fact> GetFacts(long ownerId)
		{
			var factsList = new List<FTMDataModel.Fact>();

			if (!IsSyncDataBaseExists())
				return factsList;

			var facts = GetFtmFacts(ownerId);
			if (facts != null)
				DfFact2SyncFact(facts, factsList);

			return factsList;
		}

		/// <summary>
		/// Creates a temporary index on fact owner id to speed up repeated GetFacts calls. It is
		/// dropped or deleted by the two methods below.
		/// </summary>
		public void ImprovePerformanceOfGetFacts()
		{
			if (!IsSyncDataBaseExists())
				return;

			dataProvider.SyncFactProvider.CreateTemporaryIndexForOwnerId();
		}

		public void DisablePerformanceOfGetFacts()
		{
			if (!IsSyncDataBaseExists())
				return;

			dataProvider.SyncFactProvider.DeleteTemporaryIndexForOwnerId();
		}

		public void DropPerformanceOfGetFacts()
		{
			if (!IsSyncDataBaseExists())
				return;

			dataProvider.SyncFactProvider.DropTemporaryIndexForOwnerId();
		}

		public async Task<List<FTMDataModel.Fact>> GetFactsAsync(long ownerId)
		{
			var factsList = new List<FTMDataModel.Fact>();

			if (!IsSyncDataBaseExists())
				return factsList;

			var facts = await GetFtmFactsAsync(ownerId);
			if (facts != null)
				DfFact2SyncFact(facts, factsList);

			return factsList;
		}

		private void DfFact2SyncFact(List<DFDataModel.Fact> facts, List<FTMDataModel.Fact> factsList)
		{
			foreach (var fact in facts)
			{
				var factFTM = new FTMDataModel.Fact
				{
					Id = fact.FtmID,
					AmtId = fact.AmtID,
					ClientId = fact.FtmID
				};

				factsList.Add(factFTM);
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when there is no sync database.
		/// </summary>
		public List<string> GetFactsDeleted(long ownerId)
		{
			if (!IsSyncDataBaseExists())
				return null;

			return dataProvider.SyncFactDeleteProvider.GetAmtIdByOwner(ownerId);
		}

		public async Task<List<string>> GetFactsDeletedAsync(long ownerId)
		{
			if (!IsSyncDataBaseExists())
				return null;

			return await dataProvider.SyncFactDeleteProvider.GetAmtIdByOwnerAsync(ownerId);
		}

		public List<FTMDataModel.Artifact> GetArtifacts()
		{
			var artifactList = new List<FTMDataModel.Artifact>();

			if (!IsSyncDataBaseExists())
				return artifactList;

			var artifacts = dataProvider.SyncArtifactProvider.GetAllArtifacts();
			foreach (DFDataModel.Artifact artifact in artifacts)
			{
				var artifactFTM = new FTMDataModel.Artifact
				{
					AmtId = artifact.AmtId,
					ClientId = artifact.FtmId,
					Size = artifact.Size.ToString()
				};

				artifactList.Add(artifactFTM);
			}

			return artifactList;
		}

		public bool UpdateArtifactFtmId(string currentFtmId, string newFtmId)
		{
			if (!IsSyncDataBaseExists())
				return false;

			return dataProvider.SyncArtifactProvider.UpdateArtifactFtmId(currentFtmId, newFtmId);
		}

		public string GetArtifactAmtIdByFtmId(string ftmId)
		{
			if (!IsSyncDataBaseExists())
				return string.Empty;

			return dataProvider.SyncArtifactProvider.GetItemAmtId(ftmId);
		}

		public string GetArtifactFtmIdByAmtId(string amtId)
		{
			if (!IsSyncDataBaseExists())
				return string.Empty;

			return dataProvider.SyncArtifactProvider.GetItemFtmId(amtId);
		}

		public void DeleteArtifact(string amtId)
		{
			if (!IsSyncDataBaseExists())
				return;

			// Nothing is removed when the AmtId has no local mapping. The note is deleted only
			// when the local id parses as a number, but the references and the artifact row are
			// always removed once a mapping exists.
			var ftmId = dataProvider.SyncArtifactProvider.GetItemFtmId(amtId);
			if (ftmId != null)
			{
				long id;
				if (Int64.TryParse(ftmId, out id))
				{
					dataProvider.SyncNoteProvider.DeleteNoteBy(id, (int)ObjectType.ItemArtifact, false);
				}
				dataProvider.SyncArtifactReferenceProvider.DeleteByAmtId(amtId);
				dataProvider.SyncArtifactProvider.DeleteArtifact(amtId);
			}
		}

		/// <summary>
		/// DeleteArtifactReference
		/// </summary>
		/// <param name="amtId"></param>
		/// <param name="ownerId"></param>
		/// <param name="ownerType"></param>
		public void DeleteArtifactReferences(string amtId, long ownerId, OwnerType ownerType)
		{
			if (!IsSyncDataBaseExists())
				return;

			dataProvider.SyncArtifactReferenceProvider.DeleteByAmtIdAndOwnerOfType(amtId, ownerId, (int)ownerType);
		}

		public void DeleteArtifactReferences(string amtId)
		{
			if (!IsSyncDataBaseExists())
				return;

			dataProvider.SyncArtifactReferenceProvider.DeleteByAmtId(amtId);
		}

		/// <summary>
		/// Unknown setting names are skipped. Boolean settings are true only for the exact string
		/// "1". Any error while reading leaves the defaults, or whatever values were already read,
		/// in place.
		/// </summary>
		public FtmSyncSetting GetSettings()
		{
			var settings = new FtmSyncSetting();

			if (!IsSyncDataBaseExists())
				return settings;

			try
			{
				if (!(dataProvider == null))
				{
					if (dataProvider.IsDatabaseSyncTablesExist())
					{
						var parameters = dataProvider.SyncSettingsProvider.GetSettings();
						if (parameters?.Count > 0)
						{
							foreach (DFDataModel.Setting parameter in parameters)
							{
								if (parameter.Name == SettingAutoUpdate)
									settings.AutoUpdate = parameter.StringValue == "1";
								else if (parameter.Name == SettingIncludePrivateFacts)
									settings.IncludePrivateFacts = parameter.StringValue == "1";
								else if (parameter.Name == SettingIncludePrivateNotes)
									settings.IncludePrivateNotes = parameter.StringValue == "1";
								else if (parameter.Name == SettingIsRunningInPortableMode)
									settings.IsRunningInPortableMode = parameter.StringValue == "1";
								else if (parameter.Name == SettingWasMigratedFrom2012)
									settings.WasMigratedFrom2012 = parameter.StringValue == "1";
								else if (parameter.Name == SettingCustomMachineName)
									settings.CustomMachineName = parameter.StringValue;
								else if (parameter.Name == SettingLastFtmFilePath)
									settings.LastFtmFilePath = parameter.StringValue;
								else if (parameter.Name == SettingLastOpenedOnMachine)
									settings.LastOpenedOnMachine = parameter.StringValue;
								else if (parameter.Name == SettingTemporaryImageMediaID)
									settings.TemporaryImageMediaID = parameter.StringValue;
							}
						}
					}
				}
			}
			catch
			{
				// ignore
			}
			return settings;
		}

		/// <summary>
		/// Booleans are stored as "1" or "0" to match how GetSettings reads them back.
		/// </summary>
		public void SetSetting(FtmSyncSetting ftmSettings)
		{
			if (!IsSyncDataBaseExists())
				return;

			var settings = new List<DFDataModel.Setting>
			{
				new DFDataModel.Setting {Name = SettingAutoUpdate, StringValue = ftmSettings.AutoUpdate ? "1" : "0"},
				new DFDataModel.Setting {Name = SettingIncludePrivateFacts, StringValue = ftmSettings.IncludePrivateFacts ? "1" : "0"},
				new DFDataModel.Setting {Name = SettingIncludePrivateNotes, StringValue = ftmSettings.IncludePrivateNotes ? "1" : "0"},
				new DFDataModel.Setting {Name = SettingWasMigratedFrom2012, StringValue = ftmSettings.WasMigratedFrom2012 ? "1" : "0"},
				new DFDataModel.Setting {Name = SettingIsRunningInPortableMode, StringValue = ftmSettings.IsRunningInPortableMode ? "1" : "0"},
				new DFDataModel.Setting {Name = SettingCustomMachineName, StringValue = ftmSettings.CustomMachineName},
				new DFDataModel.Setting {Name = SettingLastFtmFilePath, StringValue = ftmSettings.LastFtmFilePath},
				new DFDataModel.Setting {Name = SettingLastOpenedOnMachine, StringValue = ftmSettings.LastOpenedOnMachine},
				new DFDataModel.Setting {Name = SettingTemporaryImageMediaID, StringValue = ftmSettings.TemporaryImageMediaID}
			};

			dataProvider.SyncSettingsProvider.SetSettings(settings);
		}
		#endregion get data


		#region delete data
		/// <summary>
		/// Removes sync mappings for records that are deleted, and also for facts, citations,
		/// sources and repositories marked private, so they are not kept linked online. When
		/// isFromFtm is set, the whole deleted-fact table is cleared first.
		/// </summary>
		public void DeleteMappings(Project projectData, bool isFromFtm = false)
		{
			if (!IsSyncDataBaseExists())
				return;

			if (isFromFtm)
				dataProvider.SyncFactDeleteProvider.DeleteAll();

			foreach (Person person in projectData.People)
			{
				// A deleted person takes all its sub-object mappings with it, so its children are
				// not walked.
				if (person.Operation == OperationType.Delete)
				{
					this.DeletePerson(person.AmtId);
				}
				else
				{
					if (person.Note != null)
					{
						if (person.Note.Operation == OperationType.Delete)
							dataProvider.SyncNoteProvider.DeleteNoteByAmtId(person.Note.AmtId);
					}

					foreach (Fact fact in person.Facts)
					{
						if (fact.Operation == OperationType.Delete || fact.IsPrivate)
							this.DeleteFact(fact.AmtId, false);
					}

					foreach (Relationship relationship in person.Relationships)
					{
						if (relationship.Operation == OperationType.Delete)
							this.DeleteRelationship(relationship.AmtId, relationship.ClientId);
					}

					foreach (Citation citation in person.Citations)
					{
						// A citation that is deleted or private is removed whole. Its references
						// are checked one by one only when the citation is kept.
						if (citation.Operation == OperationType.Delete || citation.IsPrivate)
						{
							this.DeleteCitation(citation.AmtId);
						}
						else if (citation.References != null)
						{
							foreach (CitationReference citationReference in citation.References)
							{
								if (citationReference.Operation == OperationType.Delete)
									this.DeleteCitationReference(citationReference.AmtId);
							}
						}
					}

					foreach (ArtifactReference artifactRef in person.Artifacts)
					{
						foreach (FactReference factRef in artifactRef.FactReferences)
						{
							if (factRef.Operation == OperationType.Delete)
							{
								long id;
								// Owner ids that do not parse as numbers are skipped without
								// error.
								if (long.TryParse(factRef.FactId, out id))
									this.DeleteArtifactReferences(artifactRef.AmtId, id, OwnerType.Fact);
							}
						}
						foreach (CitationReference citationRef in artifactRef.CitationReferences)
						{
							if (citationRef.Operation == OperationType.Delete)
							{
								long id;
								if (Int64.TryParse(citationRef.CitationId, out id))
									this.DeleteArtifactReferences(artifactRef.AmtId, id, OwnerType.Citation);
							}
						}
						foreach (PersonReference personRef in artifactRef.PersonReferences)
						{
							if (personRef.Operation == OperationType.Delete)
							{
								long id;
								if (Int64.TryParse(personRef.Id, out id))
									this.DeleteArtifactReferences(artifactRef.AmtId, id, OwnerType.Person);
							}
						}
					}
				}
			}

			foreach (Source source in projectData.Sources)
			{
				if (source.Operation == OperationType.Delete || source.IsPrivate)
				{
					this.DeleteSource(source.AmtId);
				}
			}
			foreach (Artifact artifact in projectData.Artifacts)
			{
				if (artifact.Operation == OperationType.Delete)
				{
					this.DeleteArtifact(artifact.AmtId);
				}
			}
			foreach (Repository repository in projectData.Repositories)
			{
				if (repository.Operation == OperationType.Delete || repository.IsPrivate)
				{
					this.DeleteRepository(repository.AmtId);
				}
			}
		}

		/// <summary>
		/// Removes every mapping tied to a person: facts, weblinks, relationships on either side,
		/// both kinds of notes, citations, artifact references and deleted-fact entries. The person
		/// row itself is deleted last. Nothing happens when the AmtId has no local id (0).
		/// </summary>
		public void DeletePerson(string amtId)
		{
			if (!IsSyncDataBaseExists())
				return;

			var ftmId = dataProvider.SyncPersonProvider.GetPersonFtmId(amtId);

			if (ftmId != 0)
			{
				var facts = GetFtmFacts(ftmId);
				if (facts != null && facts.Count > 0)
				{
					foreach (DFDataModel.Fact fact in facts)
					{
						this.DeleteFact(fact);
					}
				}

				dataProvider.SyncWeblinkProvider.DeleteItemsByOwner(ftmId);

				var relationships = dataProvider.SyncRelationshipProvider.GetRelationshipsByPersonIdOrOtherId(ftmId, ftmId);
				// The same id is passed as both the person id and the other id, so relationships
				// where the person is on either side are found.
				if (relationships != null)
				{
					foreach (DFDataModel.Relationship relationship in relationships)
					{
						this.DeleteRelationship(relationship.AmtID, relationship.FtmID);
					}
				}

				// The last argument differs between the two calls, so notes are removed for both
				// values of that flag.
				dataProvider.SyncNoteProvider.DeleteNoteBy(ftmId, (int)ObjectType.ItemIndividual, false);
				dataProvider.SyncNoteProvider.DeleteNoteBy(ftmId, (int)ObjectType.ItemIndividual, true);

				var citations = GetCitationsByPerson(ftmId);
				if (citations != null)
				{
					foreach (DFDataModel.Citation citation in citations)
					{
						this.DeleteCitation(citation);
					}
				}

				dataProvider.SyncArtifactReferenceProvider.DeleteByPersonFtmId(ftmId);

				dataProvider.SyncFactDeleteProvider.DeleteItemsByOwner(ftmId);

				dataProvider.SyncPersonProvider.DeletePerson(ftmId);
			}
		}
		#endregion delete data

		#region SyncImportThread helper functions
		/// <summary>
		/// For each relationship of a non-self-closing person, this makes sure the target person is
		/// represented. A target is looked up first in the project and then in newRefPeople. An
		/// unknown target is added to newRefPeople only when it already exists in the FTM database;
		/// otherwise it is only logged.
		/// </summary>
		public void FindMissingPersonSubObjects(Project project, IFtmDatabaseNext ftmDatabase, Person person, ref Dictionary<string, FTMDataModel.Person> newRefPeople)
		{
			if (person != null && !person.IsSelfClosing)
			{
				// Relationship
				foreach (Relationship relationship in person.Relationships)
				{
					// find or created Target
					var relationshipComposite = new RelationshipComposite();

					relationshipComposite.ParseAmtRelationship(relationship.AmtId);

					// Note: parsing is useless most of the time, but in other case (orphan), 'Target' property could be empty
					//             orphan relation are deleted in FTM, won't exist anymore --> ignore
					if (!String.IsNullOrEmpty(relationshipComposite.Target))
					{
						FTMDataModel.Person targetPerson = null;

						// find Target, first in project if just added, then in NEXTDB if already synced
						// NOTE: Target (AmTId) is equal to FTM Id
						targetPerson = project.People.Where(p => p.AmtId == relationshipComposite.Target).FirstOrDefault();
						// A target that is already in the project or the map is left alone here.
						// Only unseen targets are created.
						if (targetPerson == null && !newRefPeople.ContainsKey(relationshipComposite.Target))
						{
							// create Target if not in project  AND doesn't exist in FTM
							targetPerson = new FTMDataModel.Person();
							targetPerson.Operation = OperationType.Insert; //NOTE: don't use Synchronize, as would look at FTM2SYNC_PersonSubObjects to determine if it has missing relations..
							targetPerson.IsSelfClosing = true;
							targetPerson.AmtId = relationshipComposite.Target;

							//Check if target person exists in FTM
							targetPerson.IsMissingInFtm = true;
							var targetPersonFtmId = GetPersonFtmId(relationshipComposite.Target);
							// A stored FTM id of 0 or less means there is no mapping. The id is
							// narrowed to int for the database lookup.
							if (targetPersonFtmId > 0 && ftmDatabase.DbPersonManager.Get((int)targetPersonFtmId) != null)
							{
								//Person exists in FTM already, so no need to set flag
								targetPerson.IsMissingInFtm = false;
								targetPerson.Id = targetPersonFtmId.ToString();
								targetPerson.ClientId = targetPerson.Id;
							}

							if (targetPerson.IsMissingInFtm)
							{
								//Log the problem and do not set any FactOp values
								SyncLog.AddLogEntry("Adding missing (not exists in FTM) person(Target) from Relation :" + relationship.AmtId);
							}
							else
							{
								newRefPeople.Add(relationshipComposite.Target, targetPerson);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves a person and its sub-objects (facts, weblinks, relationships, notes, citations,
		/// artifact references) from oldOperationType to newOperationType. A sub-object is changed
		/// when it already had the old operation, or when the person itself now carries the new
		/// one; any other sub-object operation is left as is. Self-closing people are skipped.
		/// </summary>
		public void ResetPersonOp(Project project, IFtmDatabaseNext ftmDatabase, Person person, OperationType oldOperationType, OperationType newOperationType, ref Dictionary<string, FTMDataModel.Person> newRefPeople)
		{
			if (person != null && !person.IsSelfClosing)
			{
				if (person.Operation == oldOperationType)
				{
					person.Operation = newOperationType;
				}

				// Fact
				foreach (Fact fact in person.Facts)
				{
					// only reset operation when relevant
					// - don't touch when fact don't need update (e.g. fact from relationship...)
					//prevent set update to delete
					if (fact.Operation == oldOperationType || person.Operation == newOperationType)
						fact.Operation = newOperationType;
				}

				//Weblinks
				foreach (Weblink link in person.Weblinks)
				{
					if (link.Operation == oldOperationType)
						link.Operation = newOperationType;
				}

				// Relationship
				foreach (Relationship relationship in person.Relationships)
				{
					//prevent set update to delete
					if (relationship.Operation == oldOperationType || person.Operation == newOperationType)
					{
						relationship.Operation = newOperationType;

						// AND target person is set to update (to add addional relationship in it) 
						// (only set target's operation from 'none'to 'update' - don't want to overwrite if delete or insert)
						if (newOperationType == OperationType.Update)
						{
							// find or created Target
							var relationshipComposite = new RelationshipComposite();

							relationshipComposite.ParseAmtRelationship(relationship.AmtId);

							// Note: parsing is useless most of the time, but in other case (orphan), 'Target' property could be empty
							//             orphan relation are deleted in FTM, won't exist anymore --> ignore
							if (!String.IsNullOrEmpty(relationshipComposite.Target))
							{
								FTMDataModel.Person targetPerson = null;

								// find Target, first in project if just added, then in NEXTDB if already synced
								// NOTE: Target (AmTId) is equal to FTM Id
								targetPerson = project.People.Where(p => p.AmtId == relationshipComposite.Target).FirstOrDefault();
								// A target found neither in the project nor in newRefPeople is
								// created as a self-closing Insert. It is added to the map only
								// when the person already exists in the FTM database. A target
								// missing there gets no reverse relationship on this pass.
								if (targetPerson == null && !newRefPeople.ContainsKey(relationshipComposite.Target))
								{
									// create Target if not in project  AND doesn't exist in FTM
									targetPerson = new FTMDataModel.Person();
									targetPerson.Operation = OperationType.Insert; //NOTE: don't use Synchronize, as would look at FTM2SYNC_PersonSubObjects to determine if it has missing relations..
									targetPerson.IsSelfClosing = true;
									targetPerson.AmtId = relationshipComposite.Target;
									targetPerson.IsMissingInFtm = true;

									//Check if target person exists in FTM
									var targetPersonFtmId = GetPersonFtmId(relationshipComposite.Target);
									if (targetPersonFtmId > 0 && ftmDatabase.DbPersonManager.Get((int)targetPersonFtmId) != null)
									{
										//Person exists in FTM already, so no need to set flag
										targetPerson.IsMissingInFtm = false;
										targetPerson.Id = targetPersonFtmId.ToString();
										targetPerson.ClientId = targetPerson.Id;
										// The target exists locally but is not in this project, so
										// it is flagged as missing relationships for the reverse
										// link added on a later pass.
										targetPerson.HasMissingRelationships = true;
										SyncLog.AddLogEntry("ResetPersonOP: adding missing relationship person from relation Target (FtmID):" + targetPerson.Id);
									}

									if (!targetPerson.IsMissingInFtm)
									{
										newRefPeople.Add(relationshipComposite.Target, targetPerson);
									}
								}
								else
								{
									// The target was not found in the project, so by the test
									// above it must be in newRefPeople, and this indexer lookup
									// cannot throw.
									if (targetPerson == null)
									{
										// get target from map as come from FTM
										targetPerson = newRefPeople[relationshipComposite.Target];
									}

									// does the target have a reverse relation..
									if (relationshipComposite.Role == Role.Spouse || relationshipComposite.Role == Role.Step ||
										relationshipComposite.Role == Role.Child || relationshipComposite.Role == Role.Parent)
									{
										// Only the first alternate id is used as the reverse
										// relationship for these four roles.
										string reverseRelationshipAmt = (relationshipComposite.GetAlternateAmtId()).FirstOrDefault();

										AddReverseRelationToTarget(ref targetPerson, reverseRelationshipAmt, relationship.Nature, newOperationType);
									}
									else if (relationshipComposite.Role == Role.GroupSolo)
									{
										// for orphan can't be found, so create reverse
										// just as artificial: amtId_Target_Source_Role => A10YGTPW2GEB3_A10ZKL1TCT008_1
										var reverseRelationshipAmt = targetPerson.AmtId + "_" + person.AmtId + "_1";

										//Need to inverse the reverserelationship parentrole to male or female:
										var factSex = person.Facts.FirstOrDefault(x => x.Token == FactTokenName.Sex);
										if (factSex != null && FTM.Shared.Utils.TranslateSex(factSex.Value) == TaldaTor.Shared.Interfaces.Sex.Female)
											reverseRelationshipAmt = targetPerson.AmtId + "_" + person.AmtId + "_2";

										AddReverseRelationToTarget(ref targetPerson, reverseRelationshipAmt, relationship.Nature, newOperationType);
									}
								}
							}
						}
					}
				}

				// Notes
				if (person.Note != null)
				{
					//prevent set update to delete
					if (person.Note.Operation == oldOperationType || person.Operation == newOperationType)
						person.Note.Operation = newOperationType;
				}
				if (person.ResearchNote != null)
				{
					// This checks only the old operation, unlike the note above, so a research
					// note with some other operation keeps it even when the person moved.
					if (person.ResearchNote.Operation == oldOperationType) //IF to avoid reset, as already "updated" when set just above
						person.ResearchNote.Operation = newOperationType;
				}

				// Citation
				foreach (Citation citation in person.Citations)
				{
					//prevent set update to delete
					if (citation.Operation == oldOperationType || person.Operation == newOperationType)
					{
						citation.Operation = newOperationType;
						foreach (CitationReference citationRef in citation.References)
						{
							if (citationRef.Operation == oldOperationType || person.Operation == newOperationType)
							{
								citationRef.Operation = newOperationType;
							}
						}
					}
				}

				// ArtifactReference
				foreach (ArtifactReference artifactRef in person.Artifacts)
				{
					if (artifactRef.Operation == oldOperationType || person.Operation == newOperationType)
					{
						artifactRef.Operation = newOperationType;
						foreach (Identity idRef in artifactRef.AllReferences)
						{
							if (idRef.Operation == oldOperationType || person.Operation == newOperationType)
							{
								idRef.Operation = newOperationType;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the reverse relationship to the target unless one with the same AmtId is already
		/// there, so repeated calls do not duplicate it. Adding it turns the target into an open
		/// Synchronize person. That way its relationships are sent, and it is no longer
		/// self-closing.
		/// </summary>
		private void AddReverseRelationToTarget(ref FTMDataModel.Person targetPerson, string relationReverseAmt, 
														RelationshipNature nature, OperationType newOperationType)
		{
			var relationReverseComposite = new RelationshipComposite();
			relationReverseComposite.ParseAmtRelationship(relationReverseAmt);

			if (relationReverseComposite != null)
			{
				if (targetPerson.Relationships == null)
				{
					targetPerson.Relationships = new System.Collections.Generic.List<FTMDataModel.Relationship>();
				}

				if (targetPerson.Relationships.FirstOrDefault(x => x.AmtId == relationReverseAmt) == null)
				{
					targetPerson.Operation = OperationType.Synchronize;
					targetPerson.IsSelfClosing = false;

					//fill relation
					targetPerson.Relationships.Add(new FTMDataModel.Relationship
					{
						AmtId = relationReverseAmt,
						Nature = nature,
						Operation = newOperationType,
						Source = relationReverseComposite.Source,
						Target = relationReverseComposite.Target,
						Role = relationReverseComposite.Role
					});
				}
			}
		}
		#endregion
	}

	#region enums
	/// <summary>
	/// These values are cast to int and stored as note owner types, so reordering them changes what
	/// the stored values mean.
	/// </summary>
	public enum ObjectType
	{
		ItemIndividual,
		ItemMarriage,
		ItemCitation,
		ItemSource,
		ItemArtifact,
		ItemRepository
	};
	#endregion enums
}
