/*
 * Builds sync payload objects for citations and media files from the local database, using the
 * records the sync manager holds from earlier syncs to pick Add, Modify, Delete or None for each
 * object. WriteSourceCitation turns one source citation, as seen from one person, into a Citation
 * with its note, master source link, parsed record identifiers and per-fact references, and
 * records the person and master source for later export. WriteMedia walks the media id list, adds
 * Artifact objects to the sync project, records syncable and deleted media, and queues files for
 * upload. Incremental runs depend on state shared across the partial class, such as
 * _isIncrementalSync, _deletedAmtList, _changedMediaIds and _syncProject.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FTM.Data;
using FTM.Data.DB;
using DataObjects = FTM.Data.DF.Sync.DataObjects;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Sync.Composite;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using SyncManager = FTM.Sync.Manager.SyncManager;

namespace FTM.Export
{
	/// <summary>
	/// VeldaniaSyncExportProvider class
	/// </summary>
	public partial class VeldaniaSyncExportProvider : ExportProvider
	{
		#region Private Methods
		/// <summary>
		/// The Citation id is a composite of citation id and person id, so one source cited for two
		/// people yields two Citations. Only evidences whose AssociatedFactID is a key in
		/// _factLookupForCitationRefs become references; the rest are skipped.
		/// </summary>
		private Citation WriteSourceCitation(DataObjects.Citation citationMapping, IDbSource citation, int personId, IList<IDbSourceLink> evidences, Dictionary<long, string> _factLookupForCitationRefs)
		{
			// Records the person so they are exported even when reached only through a citation;
			// the Contains check keeps one entry per person.
			if (!_peopleReferenced.Contains(personId))
			{
				_peopleReferenced.Add(personId);
			}

			Citation sCitation = new Citation();
			sCitation.Id = SyncTransforms.Default.GetCitationCompositeId(citation.ID, personId);
			sCitation.ClientId = sCitation.Id;
			sCitation.PersonId = GetStringFromPool(personId.ToString());
			sCitation.AmtId = citationMapping?.AmtID;
			// A citation with no stored mapping, or one created after the last sync, starts as
			// Add; otherwise it is Modify.
			sCitation.Operation = citationMapping == null || IsObjectNewSinceLastSync(citation.CreateDate) ? OperationType.Add : OperationType.Modify;
			// An object that already carries a server id is sent as Modify, never Add.
			if (!string.IsNullOrEmpty(sCitation.AmtId) && sCitation.Operation == OperationType.Add)
				sCitation.Operation = OperationType.Modify;
			sCitation.Text = GetStringFromPool(citation.Comment);
			sCitation.Page = GetStringFromPool(citation.PageNumber);
			// Read-only only when a master source exists and its SourceType is above zero; no
			// master source or type 0 leaves the citation editable.
			sCitation.ReadOnly = citation.MasterSource != null && citation.MasterSource.SourceType > 0;  // for information sources
			// Only the first web link is sent; a null or empty list sends null.
			sCitation.Link = GetStringFromPool((citation.WebLinks != null && citation.WebLinks.Count > 0) ? citation.WebLinks[0].Url : null);
			// The tag joins machine name, project id and citation id with underscores.
			sCitation.Tag = $"{Environment.MachineName}_{FileUtils.FtmProjectId}_{citation.ID}";

			// Only the first note is exported. It starts as Add; in an incremental sync, if the
			// sync manager already holds a note for this citation, it becomes Modify when updated
			// since the last sync and None otherwise.
			if (citation.Notes != null && citation.Notes.Count > 0)
			{
				IDbNote note = citation.Notes[0];
				Note sNote = new Note();
				sNote.OwnerType = NoteOwnerType.Citation;
				sNote.IsResearchNote = false;
				sNote.OwnerId = citation.ID;
				sNote.Operation = OperationType.Add;
				sNote.Value = note.Text;
				sNote.Id = note.ID.ToString();
				// The note's server id is a composite of owner type, owner id and note id.
				sNote.AmtId = SyncTransforms.Default.GetNoteCompositeId(sNote.OwnerType, sNote.OwnerId, note.ID);
				sNote.IsPrivate = note.Private;
				if (_isIncrementalSync)
				{
					if (_syncManager.GetNote(sNote.OwnerId, sNote.OwnerType) != null)
					{
						if (HasObjectChanged(note.UpdateDate))
						{
							sNote.Operation = OperationType.Modify;
						}
						else
						{
							sNote.Operation = OperationType.None;
						}
					}
				}
				sCitation.RtfNote = sNote;
			}

			// In an incremental sync a citation with no local note, but with a note known to the
			// sync manager, gets a Delete note built from the stored ids so the server copy is
			// removed.
			if (_isIncrementalSync && sCitation.RtfNote == null)
			{
				// get the existing note from data manager not thru DB
				FTM.Data.DF.Sync.DataObjects.Note existingNote = _syncManager.GetNote(citation.ID, NoteOwnerType.Citation);
				if (existingNote != null)
				{
					Note sNote = new Note();
					sNote.IsResearchNote = false;
					sNote.OwnerType = NoteOwnerType.Citation;
					sNote.OwnerId = citation.ID;
					sNote.AmtId = existingNote.AmtID;
					sNote.Id = existingNote.FtmID;
					sNote.ClientId = existingNote.AmtID;
					sNote.Operation = OperationType.Delete;
					sCitation.RtfNote = sNote;
				}
			}

			// A MasterSourceID of zero or less means no master source is linked.
			int masterIdLocal = citation.MasterSourceID;
			if (masterIdLocal > 0)
			{
				bool writeMasterSourceInfo = true;
				string masterSourceAmtId = _syncManager.GetSourceAmtId(masterIdLocal);

				// If the master source's server id is in the deleted list, the citation is sent
				// without source ids so it does not point at that source.
				if (_isIncrementalSync && _deletedAmtList != null)
				{
					string _hash = GetDeletedSourceHash(masterSourceAmtId);
					if (WasDeletedOnAmt(_hash))
						writeMasterSourceInfo = false;
				}

				if (writeMasterSourceInfo)
				{
					sCitation.SourceId = GetStringFromPool(masterIdLocal.ToString());
					sCitation.SourceAmtId = masterSourceAmtId;


					// Each master source is recorded once, for export alongside the citations that
					// reference it.
					if (!_masterSourcesReferenced.Contains(masterIdLocal))
					{
						_masterSourcesReferenced.Add(masterIdLocal);
					}
				}
			}

			// PID is expected to hold three colon-separated parts once "1," is removed: database
			// id, tree id, record id, e.g. "1,12:34:56" gives "12", "34", "56". Both database and
			// record id must parse as long for either to be set; the tree id is set only if it
			// parses too.
			if (!string.IsNullOrEmpty(citation.PID))
			{
				string[] pids = citation.PID.Replace("1,", string.Empty).Split(':');
				if (pids != null && pids.Length == 3)
				{
					long dbId;
					long recId;
					if (long.TryParse(pids[0], out dbId))
					{
						if (long.TryParse(pids[2], out recId))
						{
							sCitation.DatabaseId = GetStringFromPool(pids[0]);
							sCitation.RecordId = GetStringFromPool(pids[2]);

							long treeId;
							if (long.TryParse(pids[1], out treeId))
							{
								sCitation.TreeId = GetStringFromPool(pids[1]);
							}

						}
					}
				}
			}


			// Maps fact id to the reference stored at the last sync for this citation and person;
			// it stays null in a full sync.
			Dictionary<long, DataObjects.CitationReference> _citRefIDs = null;
			if (_isIncrementalSync)
			{
				_citRefIDs = new Dictionary<long, DataObjects.CitationReference>();
				List<DataObjects.CitationReference> citationReferences = _syncManager.GetCitationReferences(citation.ID, personId);
				if (citationReferences != null)
				{
					foreach (DataObjects.CitationReference v in citationReferences)
					{
						// FactId is the key, so Add throws if the returned list repeats a fact id.
						_citRefIDs.Add(v.FactId, v);
					}
				}
			}

			bool _hasReferencesAddedDeleted = false;
			List<long> _modifiedReferenceIds = new List<long>();
			// Each evidence with a mapped fact becomes a reference, defaulting to Add with a
			// composite id of citation, person and fact.
			if (evidences != null && evidences.Count > 0)
			{
				foreach (var evidence in evidences)
				{
					string factId;
					if (_factLookupForCitationRefs.TryGetValue(evidence.AssociatedFactID, out factId))
					{
						CitationReference sCitationReference = new CitationReference();
						sCitationReference.Id = SyncTransforms.Default.GetCitationReferenceCompositeId(citation.ID, personId, evidence.AssociatedFactID);
						sCitationReference.ClientId = sCitationReference.Id;
						sCitationReference.Operation = OperationType.Add;
						sCitationReference.FactId = factId;

						DataObjects.CitationReference amtCitRef;
						// A reference known from the last sync keeps its server id and becomes Add
						// if created since then, Modify if updated, else None. Its stored Id goes
						// into _modifiedReferenceIds to mark it as still present, which the
						// deletion pass below relies on.
						if (_isIncrementalSync && _citRefIDs != null && _citRefIDs.TryGetValue(evidence.AssociatedFactID, out amtCitRef))
						{
							// if no change operation, set om and amt ids
							sCitationReference.AmtId = amtCitRef.AmtId;
							sCitationReference.Operation = IsObjectNewSinceLastSync(evidence.CreateDate) ? OperationType.Add : (HasObjectChanged(evidence.UpdateDate) ? OperationType.Modify : OperationType.None);
							_modifiedReferenceIds.Add(amtCitRef.Id);

							// clear factId if it is only a Person reference
							if (_syncManager.IsCitationReferenceToPersonOnlyOnAMT(sCitationReference.AmtId))
							{
								// A reference that is person-only on the server is sent without a
								// fact id.
								sCitationReference.FactId = null;
							}
						}

						// In an incremental sync, references already deleted on the server are
						// left out entirely. Only changed references carry quality (the star
						// count) and person id; None references are still listed.
						if (!_isIncrementalSync || !WasDeletedOnAmt(GetDeletedCitationReferenceHash(sCitationReference.AmtId)))
						{
							if (sCitationReference.Operation != OperationType.None)
							{
								_hasReferencesAddedDeleted = true;
								sCitationReference.Quality = GetStringFromPool(evidence.Stars.ToString());
								sCitationReference.PersonId = GetStringFromPool(sCitation.PersonId); // person id only required if there is change
							}
							sCitation.References.Add(sCitationReference);
						}
					}
				}
			}

			// More stored references than matched ones means some were removed locally; equal
			// counts mean none were.
			if (_isIncrementalSync && _citRefIDs != null)
			{
				int countRefPersonAssociatedWithSource = 0;   // complete reference to a person associated with the source

				if (_citRefIDs.Count > _modifiedReferenceIds.Count)
				{
					// some of the references got deleted
					foreach (var v in _citRefIDs.Values)
					{
						// Each stored reference that no evidence matched is added as Delete when
						// it has a fact id, or as None when its fact id is 0, meaning a
						// person-only reference.
						if (!_modifiedReferenceIds.Contains(v.Id))
						{
							CitationReference sCitationReference = new CitationReference();
							sCitation.References.Add(sCitationReference);
							sCitationReference.Id = SyncTransforms.Default.GetCitationReferenceCompositeId(citation.ID, personId, v.FactId);
							sCitationReference.ClientId = sCitationReference.Id;
							sCitationReference.AmtId = v.AmtId;
							if (v.FactId > 0)
							{
								IDbFact factLocal = _dataManager.NextDB.DbFactManager.Get((int)v.FactId);
								if (factLocal != null)
								{
									// Counts references whose fact has bit 512 set in FactClass
									// and links to a relationship that does not include this
									// person.
									if ((factLocal.FactType.FactClass & 512) == 512)
									{
										IDbRelationship relationship = factLocal.LinkedDataObject as IDbRelationship;
										if (relationship != null)
										{
											// Relationship does not have this person as one of the person 
											if (relationship.Person1ID != personId && relationship.Person2ID != personId)
											{
												countRefPersonAssociatedWithSource++;
											}
										}
									}
								}
								sCitationReference.Operation = OperationType.Delete;
							}
							else
							{
								// This implies that the Citation references only a person (could be in conflict)
								sCitationReference.Operation = OperationType.None;
							}
						}
					}

					// When every reference in the list was counted, the whole citation is deleted.
					// Example: two stored references, none matched, both relationship facts
					// without this person, so References.Count is 2 and the count is 2, giving
					// Delete. The count must be above zero, so an empty list never triggers this.
					if (countRefPersonAssociatedWithSource > 0 && countRefPersonAssociatedWithSource == sCitation.References.Count)
					{
						// person is only one associated with the all deleted Facts...delete everything
						sCitation.Operation = OperationType.Delete;
					}
				}
				else if (_citRefIDs.Count == _modifiedReferenceIds.Count)
				{
					// consider scenario when we have last fact reference removed but not any person
					if (sCitation.Operation != OperationType.Add && !_hasReferencesAddedDeleted &&
						!HasObjectChanged(citation.UpdateDate))
					{
						// With nothing removed, a citation that is not Add, has no changed
						// references and was not updated since the last sync is sent as None.
						sCitation.Operation = OperationType.None;
					}
				}
			}

			return sCitation;
		}

		/// <summary>
		/// Exports the media in _listMedia as Artifacts on _syncProject, fills _mediaToUpload,
		/// _syncableMedia and _deletedMedia, and advances the progress counter per exported media
		/// file.
		/// </summary>
		private void WriteMedia()
		{
			// Cache the exiting AMT artifacts information for comparison
			Dictionary<long, Artifact> ftmMediaIds = null;
			// In an incremental sync, caches server artifacts by numeric ClientId; non-numeric
			// ClientIds are skipped and the first artifact wins on a repeated id.
			if (_isIncrementalSync)
			{
				List<Artifact> artifacts = _syncManager.GetArtifacts();
				if (artifacts != null && artifacts.Count > 0)
				{
					ftmMediaIds = new Dictionary<long, Artifact>(artifacts.Count);
					foreach (Artifact artifact in artifacts)
					{
						long artifactId;
						if (long.TryParse(artifact.ClientId, out artifactId))
						{
							if (!ftmMediaIds.ContainsKey(artifactId))
							{
								// Copies the first person and fact reference onto the artifact; a
								// later artifact reference overwrites what an earlier one set.
								List<ArtifactReference> artifactReferences = _syncManager.GetArtifactReferences(artifact.AmtId);
								foreach (ArtifactReference artifactReference in artifactReferences)
								{
									if (artifactReference.PersonReferences.Count > 0)
									{
										artifact.PersonReference = artifactReference.PersonReferences.First();
									}

									if (artifactReference.FactReferences.Count > 0)
									{
										artifact.FactReference = artifactReference.FactReferences.First();
									}
								}
								ftmMediaIds.Add(artifactId, artifact);
							}
						}
					}
				}
			}


			if (_listMedia != null && _listMedia.Count > 0)
			{
				// _mediaToUpload is recreated on each call, keyed by media id.
				_mediaToUpload = new Dictionary<int, MediaUploadInfo>(_listMedia.Count);
				foreach (int mediaFileId in _listMedia)
				{
					// Cancellation is checked per media file and returns at once, leaving the
					// lists filled so far.
					if (_isCancelling)
						return;
					IDbMediaFile mediaFile = _dataManager.NextDB.DbMediaFileManager.Get(mediaFileId);
					Artifact sArtifact = null;

					if (_isIncrementalSync)
					{
						DataOperation mediaFileOp = DataOperation.Modified;
						// An incremental sync handles only media listed in _changedMediaIds; the
						// rest produce no artifact.
						if (!_changedMediaIds.TryGetValue(mediaFileId, out mediaFileOp))
							continue;

						// A media file missing from the database, unless it was deleted, is logged
						// and skipped.
						if (mediaFileOp != DataOperation.Deleted && mediaFile == null)
						{
							SyncLog.AddLogEntry($"!Media list problem - media with ID-{mediaFileId} was not found - skip it");
							continue;
						}

						// deleted or private media is removed from AMT
						if (mediaFileOp == DataOperation.Deleted || mediaFile.IsPrivate)
						{
							// Deleted or private media are recorded in _deletedMedia; a Delete
							// artifact is sent only when a server artifact is cached and not
							// already deleted there. The || order matters: deleted media may be
							// null, and IsPrivate is read only when the operation is not Deleted.
							_deletedMedia.Add(mediaFileId);
							if (ftmMediaIds != null && ftmMediaIds.TryGetValue(mediaFileId, out sArtifact) && !WasDeletedOnAmt(GetDeletedArtifactHash(sArtifact.AmtId)))
							{
								sArtifact.Operation = OperationType.Delete;
								_syncProject.Artifacts.Add(sArtifact);
							}
							continue;
						}
					}
					else if (mediaFile.IsPrivate)
					{
						// A full sync skips private media entirely.
						continue;
					}

					// Only media with an empty PID and a non-empty Guid are exported; others are
					// skipped without advancing progress.
					if (string.IsNullOrEmpty(mediaFile.PID) && !(mediaFile.Guid == Guid.Empty))
					{
						// resolve media file name
						string originalMediaFullPath = mediaFile.FileName;
						// Paths starting with "~\" are relative to _origMediaDirectory;
						// Substring(1) keeps the backslash, so "~\a.jpg" becomes
						// _origMediaDirectory + "\a.jpg".
						if (originalMediaFullPath.IndexOf("~\\").Equals(0))
						{
							originalMediaFullPath = _origMediaDirectory + originalMediaFullPath.Substring(1);
						}

						string fileNameWithoutPath = FileUtils.GetFileName(originalMediaFullPath);
						bool isCryptoMedia = false;
						bool _wasFileIgnored = false;
						bool _isExistingAmtArtifact = false;

						if (_isIncrementalSync)
						{
							sArtifact = null;
							if (ftmMediaIds != null && ftmMediaIds.TryGetValue(mediaFile.ID, out sArtifact))
							{
								_isExistingAmtArtifact = true;
								// Same Add, Modify or None rule as citation references.
								sArtifact.Operation = IsObjectNewSinceLastSync(mediaFile.CreateDate) ? OperationType.Add : (HasObjectChanged(mediaFile.UpdateDate) ? OperationType.Modify : OperationType.None);
								Guid artifactId = Guid.Empty;
								// Add becomes Modify when the stored AmtId parses as a non-empty
								// Guid.
								if (sArtifact.Operation == OperationType.Add && !String.IsNullOrEmpty(sArtifact.AmtId) && Guid.TryParse(sArtifact.AmtId, out artifactId) && artifactId != Guid.Empty)
									sArtifact.Operation = OperationType.Modify;

								// An artifact already deleted on the server is recorded as deleted
								// media and skipped below.
								isCryptoMedia = WasDeletedOnAmt(GetDeletedArtifactHash(sArtifact.AmtId));
								if (!isCryptoMedia && mediaFile.IsPrivate)
									sArtifact.Operation = OperationType.Delete;
							}
						}
						
						// A new artifact gets an empty-Guid AmtId and Add; this covers every media
						// file in a full sync.
						if (sArtifact == null)
						{
							sArtifact = new Artifact();
							sArtifact.AmtId = Guid.Empty.ToString();
							sArtifact.Operation = OperationType.Add;
						}

						if (isCryptoMedia)
						{
							_deletedMedia.Add(mediaFile.ID); // add to the list of media  that got deleted
							continue;
						}

						var mediaLinks = this._dataManager.NextDB.DbMediaLinkManager.GetMediaLinks(mediaFile.ID);

						// Tree-owned when the media has no links or a single link to a master
						// source.
						sArtifact.IsTreeOwned =  mediaLinks == null || mediaLinks.Count == 0 || (mediaLinks.Count == 1 && mediaLinks[0].LinkedDataObject is IDbMasterSource);

						// Story within a Story
						// If we have only one reference and it is AAW from other tree
						// Then lets add tree information so it shows up properly
						if(!sArtifact.IsTreeOwned)
						{
							if (mediaLinks != null)
							{
								// A single link to a source that has no source links also counts
								// as tree-owned.
								if (mediaLinks.Count == 1)
								{
									var source = mediaLinks[0].LinkedDataObject as IDbSource;
									if (source != null)
									{
										if (source.SourceLinks == null || source.SourceLinks.Count == 0)
											sArtifact.IsTreeOwned = true;
									}
								}
							}
						}

						if (_isIncrementalSync)
						{
							// An unchanged tree-owned artifact that still has references on the
							// server is resent as Modify.
							if (sArtifact.IsTreeOwned && sArtifact.Operation == OperationType.None)
							{
								// was the media copied out a story to make second story
								int countReferences = _syncManager.GetArtifactReferencesCount(sArtifact.AmtId);
								if (countReferences > 0)
								{
									sArtifact.Operation = OperationType.Modify;
								}
							}
						}
						
						// Tag/Category For FTM
						IList<IDbTag> tags = this._dataManager.NextDB.DbTagManager.GetTags(mediaFile);
						// Tag names become client categories, skipping names already present.
						if (tags != null && tags.Count > 0)
						{
							if (sArtifact.ClientCategories == null)
							{
								sArtifact.ClientCategories = new List<string>();
							}

							foreach (IDbTag tag in tags)
							{
								if (!sArtifact.ClientCategories.Contains(tag.Name))
								{
									sArtifact.ClientCategories.Add(tag.Name);
								}
							}
						}

						sArtifact.Name =  string.IsNullOrEmpty(mediaFile.Caption) ? string.Empty : mediaFile.Caption;
						// The artifact date is parsed from the file date.
						sArtifact.Date = Date.Parse(mediaFile.FileDate);
						sArtifact.Description = mediaFile.Description;
						sArtifact.Id = mediaFile.ID.ToString();
						sArtifact.ClientId = sArtifact.Id;
						sArtifact.IsPrivate = mediaFile.IsPrivate;
						// The client file name comes from the resolved path without its extension.
						sArtifact.ClientFileName = FileUtils.GetFileNameWithoutExtension(originalMediaFullPath);
						string fileExtension = FileUtils.GetExtension(mediaFile.FileName);
						// SubType is the extension without its dot, lowercased, e.g. ".JPG" gives
						// "jpg"; UpdateMediaExtenstion reads it later.
						sArtifact.SubType = string.IsNullOrEmpty(fileExtension) ? string.Empty : fileExtension.Substring(1).ToLower();

						// Media notes follow the same Add, Modify, None and Delete rules as
						// citation notes, with Media as owner type.
						if (mediaFile.Notes != null && mediaFile.Notes.Count > 0)
						{
							IDbNote note = mediaFile.Notes[0];
							Note sNote = new Note();
							sNote.OwnerType = NoteOwnerType.Media;
							sNote.IsResearchNote = false;
							sNote.OwnerId = mediaFile.ID;
							sNote.Operation = OperationType.Add;
							sNote.Value = note.Text;
							sNote.Id = note.ID.ToString();
							sNote.AmtId = SyncTransforms.Default.GetNoteCompositeId(sNote.OwnerType, sNote.OwnerId, note.ID);
							sNote.IsPrivate = note.Private;
							if (_isIncrementalSync)
							{
								if (_syncManager.GetNote(sNote.OwnerId, sNote.OwnerType) != null)
								{
									if (HasObjectChanged(note.UpdateDate))
									{
										sNote.Operation = OperationType.Modify;
									}
									else
									{
										sNote.Operation = OperationType.None;
									}
								}
							}
							sArtifact.RtfNote = sNote;
						}
						
						if (_isIncrementalSync && sArtifact.RtfNote == null)
						{
							// get the existing note from data manager not thru DB
							FTM.Data.DF.Sync.DataObjects.Note existingNote = _syncManager.GetNote(mediaFile.ID, NoteOwnerType.Media);
							if (existingNote != null)
							{
								Note sNote = new Note();
								sNote.IsResearchNote = false;
								sNote.OwnerType = NoteOwnerType.Media;
								sNote.OwnerId = mediaFile.ID;
								sNote.AmtId = existingNote.AmtID;
								sNote.Id = existingNote.FtmID;
								sNote.ClientId = existingNote.AmtID;
								sNote.Operation = OperationType.Delete;
								sArtifact.RtfNote = sNote;
							}
						}

						// The size check applies only when no server artifact exists yet.
						_wasFileIgnored = IsFileIgnored(originalMediaFullPath, !_isExistingAmtArtifact);
						if (!_wasFileIgnored)
						{
							 UpdateMediaExtenstion(ref sArtifact);
						}

						// For to put self closing AMT tag only when there is user intervention because
						// in that case AMT will not upsate the file, hash, fileDate for the artifact
						// Also, to exclude bug when we insert self closing AMT artifact when it does not exist in AMT DB
						// For the new artifact creating case, if files are getting ignored we are not creating
						// AMT artifact at all
						if(!_wasFileIgnored)
						{
							// Artifacts whose files are not ignored are sent and recorded with
							// their server id.
							_syncProject.Artifacts.Add(sArtifact);
							_syncableMedia.Add(mediaFile.ID, sArtifact.AmtId);
						}
						else 
						{
							// An ignored file with an existing server artifact is sent as a
							// self-closing None artifact left out of the change log; an ignored
							// new file is not sent at all.
							if (_isExistingAmtArtifact && _wasFileIgnored)
							{

								sArtifact.Operation = OperationType.None;
								sArtifact.IsSelfClosing = true;
								sArtifact.IgnoreInChangeLog = true;             // we don't want this artifact in upload info

								_syncProject.Artifacts.Add(sArtifact);
								_syncableMedia.Add(mediaFile.ID, sArtifact.AmtId);
							}
						}

						bool skipFileUpload = false;

						// determine what files we are supposed to process for upload
						if (_wasFileIgnored)
						{
							 
							// Ignored files are never uploaded.
							skipFileUpload = true;
						}
						else if (_isIncrementalSync && sArtifact.Operation != OperationType.Add)
						{
							// In an incremental sync only Add artifacts upload their file; Modify,
							// None and Delete do not.
							skipFileUpload = true;
						}
						
						if(!skipFileUpload)
						{
							MediaUploadInfo _mediaInfo = new MediaUploadInfo();
							_mediaInfo.FtmMediaId = mediaFile.ID;
							_mediaInfo.FtmMediaGuid = mediaFile.Guid;
							// For a new artifact this parses to Guid.Empty.
							_mediaInfo.AmtId = Guid.Parse(sArtifact.AmtId);
							_mediaInfo.LocalFilePath = originalMediaFullPath;
							// At most one upload entry per media id.
							if (!_mediaToUpload.ContainsKey(mediaFile.ID))
							{
								_mediaToUpload.Add(mediaFile.ID, _mediaInfo);
							}
						}

						// Only media that reach this point advance the progress counter.
						NotifyIncrementRecordsProcessed();
					}
				}
			}
		}

		/// <summary>
		/// Passes the path and size-check flag straight to the shared ignore rule used for sync.
		/// </summary>
		private bool IsFileIgnored(string mediaFilePath, bool checkForSize)
		{
			return Shared.Utils.IsFileIgnoredForSync(mediaFilePath, checkForSize);
		}

		/// <summary>
		/// Sets Type from SubType and rewrites some subtypes, e.g. "jp2" becomes image/jpg, "mp3"
		/// becomes audio/mpeg, and an unlisted "docx" becomes application with SubType unchanged.
		/// </summary>
		private static void UpdateMediaExtenstion(ref Artifact sArtifact)
		{
			switch (sArtifact.SubType)
			{
				case "bmp":
				case "gif":
				case "jpeg":
				case "jpg":
				case "png":
				case "tif":
				case "tiff":
				case "pjpeg":
				case "x-png":
				case "x-tiff":
					sArtifact.Type = "image";
					break;
				// These image formats are sent with SubType "jpg".
				case "j2k":
				case "jp2":
				case "ico":
				case "pcx":
					sArtifact.Type = "image";
					sArtifact.SubType = "jpg";
					break;
				// These audio extensions all map to subtype "mpeg".
				case "m4a":
				case "mpeg":
				case "mp3":
					sArtifact.Type = "audio";
					sArtifact.SubType = "mpeg";
					break;
				case "wav":
					sArtifact.Type = "audio";
					sArtifact.SubType = "x-wav";
					break;
				case "flv":
				case "x-flv":
					sArtifact.Type = "video";
					sArtifact.SubType = "x-flv";
					break;
				// Web pages and text files are sent as plain text.
				case "html":
				case "htm":
				case "txt":
					sArtifact.Type = "application";
					sArtifact.SubType = "x-plaintext";
					break;
				// "ftms" files are sent as rtf.
				case "ftms":
					sArtifact.Type = "application";
					sArtifact.SubType = "rtf";
					break;
				case "msword": // doc
				case "pdf":
				case "rtf":
				case "x-inline":
				case "x-plaintext":
				// The listed application subtypes and any unlisted one keep their SubType with
				// Type "application".
				default:
					sArtifact.Type = "application";
					break;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns null without a DataManager; otherwise a Project whose id is the "ProjectID"
		/// setting value and whose name is the database file name without extension, e.g.
		/// "family.db" gives "family".
		/// </summary>
		public static Project InitializeProjectArtifactsForTempMediaRemove(DataManager dbManager, SyncManager syncManager, CancellationToken token)
		{
			if (dbManager == null)
			{
				return null;
			}

			IDbSetting dbSetting = dbManager.NextDB.DbSettingsManager.Get("ProjectID");

			Project sProject = new Project();
			sProject.Id = dbSetting.Value;
			sProject.Name = System.IO.Path.GetFileNameWithoutExtension(dbManager.NextDB.FileName);

			return sProject;
		}
		#endregion
	}
}
