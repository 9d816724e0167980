/*
 * Records and reverses the mapping between local FTM record ids and online AmtId values for a sync
 * project. ImportMappingsBulk opens a transaction on dataProvider and runs
 * ImportMappingsBulkUsingDF inside it. That method walks each person's relationships, facts,
 * citations with their references, note and artifact links, then repositories, sources, artifacts
 * and crop rects, writing one mapping row per item through the Sync*Provider objects and reporting
 * progress as it goes. ChangeToFtmMappings and ReverseMappings work only on the in-memory Project:
 * the first parses composite ClientId strings back into Id fields, and the second looks up stored
 * FTM ids by AmtId and rewrites ids and Operation values. UpdateNote writes a single note with
 * fallbacks and logs failures instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using FTM.Shared;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using FTM.Sync.Manager.Helpers;
using DF = FTM.Data.DF.Sync.DataObjects;

namespace FTM.Sync.Manager
{
	public partial class SyncManager : IDisposable
	{
		/// <summary>
		/// Update an entered note, but handle any database errors.
		/// </summary>
		/// <param name="note"></param>
		/// <param name="ownerId"></param>
		/// <param name="person"></param>
		/// <param name="owner"></param>
		private void UpdateNote( Note note, long ownerId, Person person, object owner )
		{
			// Stays false unless one of the two update calls below returns true; a false result,
			// or both calls throwing, falls through to AddNote.
			bool addedNote = false;
			//local function to log any exception
			var logIfException = new Action<Exception>( ( Exception e ) =>
	   {
		   // person and owner are optional and are only logged when non-null, while note is logged
		   // without a null check.
		   if ( person != null )
		   {
			   FTM.Sync.Shared.SyncLog.AddLogEntry( "Person: " + person.ToString( "f" ) );
		   }
		   if ( owner != null )
		   {
			   // Logs the runtime type name of the owner next to its text, so any kind of owning
			   // object can be identified in the log.
			   FTM.Sync.Shared.SyncLog.AddLogEntry( owner.GetType().Name + ": " + owner?.ToString() );
		   }
		   FTM.Sync.Shared.SyncLog.AddLogEntry( "Note: " + note.ToString( "f" ) );
		   // The exception is logged last, after the context entries that identify which records
		   // failed.
		   FTM.Sync.Shared.SyncLog.AddLogEntry( e, "Mapping import error." );
	   } );

			//update note with new AmtId
			try
			{
				// First attempt is keyed on the owner id, owner type, research flag and the note's
				// Id, and its bool result is kept in addedNote. Any exception moves on to the
				// AmtId-based change without being logged.
				addedNote = this.dataProvider.SyncNoteProvider.UpdateNoteWithBadAmtId( ownerId, ( int ) note.OwnerType, note.IsResearchNote, note.AmtId, note.Id );
			}
			catch ( Exception )
			{
				//note with ftmId not found, try to find by AmtId
				try
				{
					// Fallback keyed on note.Id and note.AmtId. Only this call's exception is
					// logged; the first exception is discarded.
					addedNote = this.dataProvider.SyncNoteProvider.ChangeNoteAmtId( note.Id, note.AmtId );
				}
				catch ( Exception e )
				{
					// After logging, addedNote is still false, so an insert is attempted next.
					logIfException( e );
				}
			}
			//if note was not updated
			if ( !addedNote )
			{
				//add the note to the database
				try
				{
					// The insert uses the note's own CreateDate and UpdateDate rather than the
					// current time. A failure is logged and not rethrown, so provider errors here
					// do not reach the caller.
					this.dataProvider.SyncNoteProvider.AddNote(
						 note.AmtId,
						 note.Id,
						 ownerId,
						 ( int ) note.OwnerType,
						 note.IsResearchNote,
						 note.IsPrivate,
						 note.CreateDate,
						 note.UpdateDate );
				}
				catch ( Exception e )
				{
					logIfException( e );
				}
			}
		}

		/// <summary>
		/// Saves all new and updated FTM mappings to the changelog DB bulk.
		/// </summary>
		/// <param name="project"></param>
		public void ImportMappingsBulk( Project project )
		{
			// Every write made by the bulk import shares this one transaction. It commits only if
			// ImportMappingsBulkUsingDF returns normally, and any exception rolls back all rows
			// written so far.
			using ( IDQTransaction trans = this.dataProvider.BeginTransaction() )
			{
				try
				{
					//add mapping to database
					ImportMappingsBulkUsingDF( project );

					//commit the transaction
					trans.Commit();
				}
				catch
				{
					trans.Rollback();
					// A bare throw rethrows the original exception with its stack trace, after the
					// rollback.
					throw;
				}
			} //end: using
		}

		/// <summary>
		/// Saves all new and updated FTM (Changelog) mappings to the changelog DB for the give project.
		/// </summary>
		/// <param name="project"></param>
		private void ImportMappingsBulkUsingDF( Project project )
		{
			// Checked before the project, so a missing provider is reported even when the project
			// is empty.
			if ( this.dataProvider == null )
			{
				throw new ArgumentNullException( "Sync Data Provider can't be empty" );
			}

			// A null project or a null People list returns without writing anything, and the
			// caller then commits an empty transaction.
			if ( project?.People == null )
			{
				return;
			}

			// Taken once, so every row written in this run gets the same created and modified
			// time.
			DateTime now = DateTime.UtcNow;

			// Progress total, e.g. 10 people, 3 artifacts, 2 sources and 1 repository give 16.
			// Artifacts, Sources and Repositories are dereferenced here without null checks.
			long totalCount = project.People.Count + project.Artifacts.Count + project.Sources.Count + project.Repositories.Count;
			long handledCount = 0;
			//people

			foreach ( Person person in project.People )
			{
				// Pre-increment, so the first report is 1 of totalCount and the last person of 10
				// reports 10.
				ReportImportMappingsProgress( ++handledCount, totalCount );

				// Person.Id must be a numeric string. Int64.Parse throws otherwise, which aborts
				// the import and rolls back the transaction.
				var ownerId = Int64.Parse( person.Id );

				// Maps the person's numeric id to its AmtId; the same time is used for both the
				// created and modified values.
				this.dataProvider.SyncPersonProvider.AddPerson( ownerId, person.AmtId, null, now, now );

				//relationships
				foreach ( Relationship relationship in person.Relationships )
				{
					// Relationships without a ClientId or with Role.None are not written.
					if ( !String.IsNullOrEmpty( relationship.ClientId ) && relationship.Role != Role.None )
					{
						var composite = new RelationshipComposite();
						// The ClientId composite yields Source, Target and Id, and each is read
						// with Int64.Parse. A non-numeric part throws and rolls back the whole
						// import, unlike the citation parts below, which use TryParse and skip.
						composite.ParseFtmRelationship( relationship.ClientId );
						var newRelationship = new DF.Relationship()
						{
							FtmID = relationship.ClientId,
							AmtID = relationship.AmtId,
							Type = ( int ) relationship.Role,
							PersonID = Int64.Parse( composite.Source ),
							OtherID = Int64.Parse( composite.Target ),
							OwnerID = Int64.Parse( composite.Id ),
							CreatedTime = relationship.CreateDate,
							ModifiedTime = relationship.UpdateDate
						};
						this.dataProvider.SyncRelationshipProvider.AddRelationship( newRelationship );
					}
				} //end: foreach relationship

				//facts
				foreach ( Fact fact in person.Facts )
				{
					if ( !String.IsNullOrEmpty( fact.ClientId ) && !fact.SkipMapping )
					{
						var composite = new FactComposite();
						composite.ParseFact( fact.ClientId );

						// The fact row is keyed on the full ClientId string and owned by the
						// person's numeric id.
						this.dataProvider.SyncFactProvider.AddFact( fact.ClientId, fact.AmtId, ownerId, now, now );
					}
				} //end: foreach fact

				//citations and references
				if ( person.Citations != null && person.Citations.Count > 0 )
				{
					foreach ( Citation citation in person.Citations )
					{
						// Only citations that have an AmtId and are not skipped are handled.
						// ClientId is checked separately, so a citation with an AmtId but no local
						// id is logged instead of being dropped silently.
						if ( !citation.SkipMapping && !String.IsNullOrEmpty( citation.AmtId ) )
						{
							//important
							if ( String.IsNullOrEmpty( citation.ClientId ) )
							{
								FTM.Sync.Shared.SyncLog.AddLogEntry( "Citation.ClientId is null or empty - skipped: " + citation.ToString( "f" ) );
								continue;
							}

							var composite = new CitationComposite();
							// The composite supplies OwnerId and Id. Each must be numeric, or the
							// citation and all its references are skipped with a log entry.
							composite.ParseCitation( citation.ClientId );

							long citationOwnerId;
							if ( !Int64.TryParse( composite.OwnerId, out citationOwnerId ) )
							{
								FTM.Sync.Shared.SyncLog.AddLogEntry( "Citation.OwnerID is null or empty - skipped: " + citation.ToString( "f" ) );
								continue;
							}


							long citationId;
							if ( !Int64.TryParse( composite.Id, out citationId ) )
							{
								FTM.Sync.Shared.SyncLog.AddLogEntry( "Citation.Id is null or empty - skipped: " + citation.ToString( "f" ) );
								continue;
							}

							// The citation owner comes from the ClientId composite, not from the
							// person currently being processed.
							this.dataProvider.SyncCitationProvider.AddCitation( citation.ClientId, citation.AmtId, citationId, citationOwnerId, now, now );

							//References
							foreach ( CitationReference reference in citation.References )
							{
								if ( !String.IsNullOrEmpty( reference.ClientId ) && !reference.SkipMapping && !String.IsNullOrEmpty( reference.AmtId ) )
								{
									var refComposite = new CitationReferenceComposite();
									// The reference composite supplies CitationId, PersonId and
									// FactId. A non-numeric part skips only this reference.
									refComposite.ParseReference( reference.ClientId );
									long referenceOwnerId;
									if ( !Int64.TryParse( refComposite.CitationId, out referenceOwnerId ) )
									{
										FTM.Sync.Shared.SyncLog.AddLogEntry( "CitationReference.CitationId is null or empty - skipped: " + reference.ToString( "f" ) );
										continue;
									}

									long personId;
									if ( !Int64.TryParse( refComposite.PersonId, out personId ) )
									{
										FTM.Sync.Shared.SyncLog.AddLogEntry( "CitationReference.PersonId is null or empty - skipped: " + reference.ToString( "f" ) );
										continue;
									}

									long factId;
									if ( !Int64.TryParse( refComposite.FactId, out factId ) )
									{
										FTM.Sync.Shared.SyncLog.AddLogEntry( "CitationReference.FactId is null or empty - skipped: " + reference.ToString( "f" ) );
										continue;
									}
									// Arguments go fact id, person id, then the citation id as
									// owner.
									this.dataProvider.SyncCitationReferenceProvider.AddCitationReference( reference.ClientId, reference.AmtId, factId, personId, referenceOwnerId, now, now );
								}
							} //end: reference
						} //end: citation
					} //end: foreach citation
				}

				//Note
				if ( !String.IsNullOrEmpty( person.Note?.Id ) && !string.IsNullOrEmpty( person.Note.AmtId ) )
				{
					this.dataProvider.SyncNoteProvider.AddNote(
						person.Note.AmtId,
						person.Note.Id,
						ownerId,
						( int ) person.Note.OwnerType,
						false,
						person.Note.IsPrivate,
						now,
						now );
				}

				//Artifacts
				if ( person.Artifacts != null )
				{
					foreach ( ArtifactReference artifact in person.Artifacts )
					{
						// Artifact references without an AmtId are skipped together with all their
						// person, fact and citation links.
						if ( !String.IsNullOrEmpty( artifact.AmtId ) )
						{
							//person
							foreach ( PersonReference personRef in artifact.PersonReferences )
							{
								if ( !String.IsNullOrEmpty( personRef.Id ) )
								{
									// Person links use the person's id both as owner and as
									// target.
									this.dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(
										personRef.Id,
										artifact.AmtId,
										ownerId,
										ownerId,
										( int ) FTM.Sync.Data.ArtifactReference.ReferenceType.Person, now, now );
								}
							}

							//fact
							foreach ( FactReference factRef in artifact.FactReferences )
							{
								if ( !String.IsNullOrEmpty( factRef.ClientId ) )
								{
									var composite = new FactComposite();
									// The fact id comes from the composite in ClientId, but the
									// stored FTM id is factRef.Id.
									composite.ParseFact( factRef.ClientId );
									long factId;
									if ( !Int64.TryParse( composite.Id, out factId ) )
									{
										FTM.Sync.Shared.SyncLog.AddLogEntry( "artifactRef.FactID is null or empty - skipped: " + factRef.ToString( "f" ) );
										continue;
									}

									this.dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(
										factRef.Id,
										artifact.AmtId,
										ownerId,
										factId,
										( int ) FTM.Sync.Data.ArtifactReference.ReferenceType.Fact, now, now );
								}
							} //end: factRef

							//citation
							foreach ( CitationReference citationRef in artifact.CitationReferences )
							{
								if ( !String.IsNullOrEmpty( citationRef.Id ) )
								{
									var composite = new CitationComposite();
									// Citation links parse citationRef.Id, not ClientId. A
									// non-numeric id is skipped without a log entry.
									composite.ParseCitation( citationRef.Id );
									long citationId;
									if ( !Int64.TryParse( composite.Id, out citationId ) )
									{
										continue;
									}

									this.dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(
										citationRef.Id,
										artifact.AmtId,
										ownerId,
										citationId,
										( int ) FTM.Sync.Data.ArtifactReference.ReferenceType.Citation, now, now );
								}
							} //end: citationRef
						}
					} //end: foreach artifact
				}
			} //end: foreach person

			//repositories
			if ( project.Repositories?.Count > 0 )
			{
				foreach ( Repository reposiotory in project.Repositories )
				{
					// Each repository, source and artifact advances the progress count even when
					// it is skipped.
					ReportImportMappingsProgress( ++handledCount, totalCount );
					if ( String.IsNullOrEmpty( reposiotory.AmtId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "Repository.AmtId is null or empty - skipped: " + reposiotory.ToString( "f" ) );
						continue;
					}
					if ( String.IsNullOrEmpty( reposiotory.ClientId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "Repository.ClientId is null or empty - skipped: " + reposiotory.ToString( "f" ) );
						continue;
					}
					if ( !reposiotory.SkipMapping )
					{
						// ClientId must be numeric, or Int64.Parse throws and rolls back the whole
						// import.
						this.dataProvider.SyncRepositoryProvider.AddRepository( Int64.Parse( reposiotory.ClientId ), reposiotory.AmtId, now, now );
					}
				}
			}

			//sources
			if ( project.Sources?.Count > 0 )
			{
				foreach ( Source source in project.Sources )
				{
					ReportImportMappingsProgress( ++handledCount, totalCount );
					if ( String.IsNullOrEmpty( source.AmtId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "Source.AmtId is null or empty - skipped: " + source.ToString( "f" ) );
						continue;
					}
					if ( String.IsNullOrEmpty( source.ClientId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "Source.ClientId is null or empty - skipped: " + source.ToString( "f" ) );
						continue;
					}
					if ( !source.SkipMapping )
					{
						// Same rule as repositories: a non-numeric ClientId throws and rolls back
						// the import.
						this.dataProvider.SyncSourceProvider.AddSource( Int64.Parse( source.ClientId ), source.AmtId, now, now );
					}
				}
			}

			//artifacts
			if ( project.Artifacts?.Count > 0 )
			{
				foreach ( FTM.Sync.Data.Artifact artifact in project.Artifacts )
				{
					ReportImportMappingsProgress( ++handledCount, totalCount );
					if ( String.IsNullOrEmpty( artifact.AmtId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "Artifact.AmtId is null or empty - skipped: " + artifact.ToString( "f" ) );
						continue;
					}
					if ( String.IsNullOrEmpty( artifact.ClientId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "Artifact.ClientId is null or empty - skipped: " + artifact.ToString( "f" ) );
						continue;
					}
					if ( !artifact.SkipMapping )
					{
						Int64 size;
						// The TryParse result is ignored. An unparsable or missing Size is stored
						// as 0 instead of aborting.
						Int64.TryParse( artifact.Size, out size );

						// Date is optional and passed through as null when absent.
						this.dataProvider.SyncArtifactProvider.AddArtifact(
								 artifact.ClientId,
								 artifact.AmtId,
								 size,
								 artifact.Wid,
								 artifact.Name,
								 artifact.Date?.Value,
								 artifact.Description,
								 artifact.AmtWidth,
								 artifact.AmtHeight,
								 now,
								 now );

						//Note
						if ( artifact.RtfNote != null && !artifact.RtfNote.SkipMapping &&
								 !String.IsNullOrEmpty( artifact.RtfNote.Id ) && !String.IsNullOrEmpty( artifact.RtfNote.AmtId ) )
						{
							// The artifact note is owned by the artifact's Id parsed as a number,
							// not by its ClientId. A non-numeric Id throws.
							this.dataProvider.SyncNoteProvider.AddNote(
								 artifact.RtfNote.AmtId,
								 artifact.RtfNote.Id,
								 Int64.Parse( artifact.Id ),
								 ( int ) artifact.RtfNote.OwnerType,
								 false,
								 artifact.RtfNote.IsPrivate,
								 now,
								 now );
						}
					}
				} //end: foreach artifact
			}

			//media tags
			if ( project.CropRects?.Count > 0 )
			{
				foreach ( CropRect cropRect in project.CropRects )
				{
					ReportImportMappingsProgress( ++handledCount, totalCount );
					if ( String.IsNullOrEmpty( cropRect.AmtId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "CropRect.AmtId is null or empty - skipped: " + cropRect.ToString( "f" ) );
						continue;
					}
					if ( String.IsNullOrEmpty( cropRect.AmtPreferredMediaId ) )
					{
						FTM.Sync.Shared.SyncLog.AddLogEntry( "CropRect.AmtPreferredMediaId is null or empty - skipped: " + cropRect.ToString( "f" ) );
						continue;
					}
					if ( !cropRect.SkipMapping )
					{
						// Each coordinate is cast to long. A floating value loses its fraction,
						// e.g. 12.7 becomes 12.
						this.dataProvider.SyncMediaTagProvider.AddTag(
									 cropRect.AmtId,
									 cropRect.AmtPreferredMediaId,
									 ( long ) cropRect.X,
									 ( long ) cropRect.Y,
									 ( long ) cropRect.Width,
									 ( long ) cropRect.Height );
					}
				} //end: foreach cropRect
			}
		}

		/// <summary>
		/// Set all FTM mappings.
		/// </summary>
		/// <param name="project"></param>
		public void ChangeToFtmMappings( Project project )
		{
			// Rewrites ids in memory only and makes no database calls. Entries without a ClientId
			// keep their current ids.
			foreach ( Person person in project.People )
			{
				//facts
				foreach ( Fact fact in person.Facts )
				{
					if ( !String.IsNullOrEmpty( fact.ClientId ) )
					{
						var composite = new FactComposite();
						composite.ParseFact( fact.ClientId );
						fact.Id = composite.Id;
					}
				}

				//relationships
				foreach ( Relationship relationship in person.Relationships )
				{
					if ( !String.IsNullOrEmpty( relationship.ClientId ) )
					{
						var composite = new RelationshipComposite();
						composite.ParseFtmRelationship( relationship.ClientId );
						// ParseFtmRelationship splits the ClientId into the relationship's own id
						// and its two person ends.
						relationship.Id = composite.Id;
						relationship.Source = composite.Source;
						relationship.Target = composite.Target;
					}
				} //end: foreach relationship

				//citations and references
				foreach ( Citation citation in person.Citations )
				{
					if ( !String.IsNullOrEmpty( citation.ClientId ) )
					{
						var composite = new CitationComposite();
						composite.ParseCitation( citation.ClientId );
						citation.Id = composite.Id;
						// The citation's person comes from the composite's OwnerId part.
						citation.PersonId = composite.OwnerId;
					}
				}
			}
		}


		/// <summary>
		/// Reverse change FtmId to AmtId
		/// </summary>
		/// <param name="project"></param>
		public void ReverseMappings( Project project )
		{
			// Per person, two maps from AmtId to FTM id are built, so artifact links later in the
			// same person can resolve fact and citation ids.
			foreach ( Person person in project.People )
			{
				var factMaping = new Dictionary<String, String>();

				var citationMaping = new Dictionary<String, String>();

				// An empty result means no stored mapping exists for this AmtId.
				person.Id = GetPersonFtmIdString( person.AmtId );
				// Deleting a person that has no local mapping has nothing to act on, so it is kept
				// out of the change log.
				if ( String.IsNullOrEmpty( person.Id ) && person.Operation == OperationType.Delete )
				{
					person.IgnoreInChangeLog = true;
					continue;
				}

				// An unmapped person being added stays an Add, and its children are left
				// unchanged.
				if ( String.IsNullOrEmpty( person.Id ) && person.Operation == OperationType.Add )
				{
					continue;
				}

				long id = 0;
				try
				{
					// Any other operation with an empty Id reaches this parse and throws. The
					// person is logged first, then the exception is rethrown.
					id = Int64.Parse( person.Id );
				}
				catch ( Exception )
				{
					FTM.Sync.Shared.SyncLog.AddLogEntry( "Person: " + person.ToString( "f" ) );
					throw;
				}


				// A person that already has a mapping cannot be added again, so Add becomes
				// Modify.
				if ( person.Operation == OperationType.Add )
				{
					person.Operation = OperationType.Modify;
				}


				//facts
				foreach ( Fact fact in person.Facts )
				{

					// The fact lookup is scoped to the person's id. Unmapped facts keep their
					// Operation and stay out of factMaping.
					fact.ClientId = GetFactFtmId( fact.AmtId, id );
					if ( String.IsNullOrEmpty( fact.ClientId ) )
					{
						continue;
					}

					if ( fact.Operation == OperationType.Add )
					{
						fact.Operation = OperationType.Modify;
					}

					var composite = new FactComposite();
					composite.ParseFact( fact.ClientId );
					fact.Id = composite.Id;
					// After the Add-to-Modify step, any mapped fact that is neither self-closing
					// nor a Delete is also forced to Modify.
					if ( !fact.IsSelfClosing && fact.Operation != OperationType.Delete )
					{
						fact.Operation = OperationType.Modify;
					}
					// Only the first occurrence of a duplicate AmtId is kept in the map.
					if ( !factMaping.ContainsKey( fact.AmtId ) )
					{
						factMaping.Add( fact.AmtId, fact.Id );
					}
				}

				//relationships
				foreach ( Relationship relationship in person.Relationships )
				{
					// A stored relationship supplies the owner id, ClientId, and both person ends.
					DF.Relationship rel = this.dataProvider.SyncRelationshipProvider.GetRelationshipForAmtID( relationship.AmtId );
					if ( rel != null )
					{
						relationship.Id = rel.OwnerID.ToString();
						relationship.ClientId = CheckClientId( rel.FtmID );
						relationship.Source = rel.PersonID.ToString();
						relationship.Target = rel.OtherID.ToString();
						if ( !relationship.IsSelfClosing && relationship.Operation != OperationType.Delete )
						{
							relationship.Operation = OperationType.Modify;
						}
						//handle delete
						else if ( relationship.Operation == OperationType.Delete )
						{
							var relComposite = new RelationshipComposite();
							// For deletes, the Role is taken from the AmtId when
							// ParseAmtRelationship succeeds; otherwise the existing Role is kept.
							if ( relComposite.ParseAmtRelationship( relationship.AmtId ) )
							{
								relationship.Role = relComposite.Role;
							}
						}
					}
					else
					{
						//if relationship does not exist - create relationship
						if ( relationship.Operation != OperationType.None && relationship.Operation != OperationType.Delete || relationship.Role != Role.None )
						{
							if ( relationship.Operation != OperationType.Delete )
							{
								relationship.Operation = OperationType.Add;
							}
						}
					}
				} //end: foreach relationship

				//citations and references
				foreach ( Citation citation in person.Citations )
				{
					// A stored citation turns Add into Modify and supplies the Id and ClientId.
					// The person comes from the current person's Id.
					DF.Citation cit = this.dataProvider.SyncCitationProvider.GetCitation( citation.AmtId );
					if ( cit != null )
					{
						if ( citation.Operation == OperationType.Add )
						{
							citation.Operation = OperationType.Modify;
						}

						citation.Id = cit.CitationID.ToString();
						citation.ClientId = cit.FtmID;
						citation.PersonId = person.Id;
						// Dictionary.Add throws ArgumentException if the same citation AmtId
						// appears twice for one person, unlike the fact map, which checks
						// ContainsKey first.
						citationMaping.Add( citation.AmtId, citation.Id );
					}
					else
					{
						// An unmapped citation marked Modify has nothing to modify locally, so it
						// becomes Add.
						if ( citation.Operation == OperationType.Modify )
						{
							citation.Operation = OperationType.Add;
						}
					}

					//refs
					foreach ( CitationReference refer in citation.References )
					{

						// References are resolved whether or not their citation was found.
						DF.CitationReference cr = this.dataProvider.SyncCitationReferenceProvider.GetCitationReference( refer.AmtId );
						if ( cr != null )
						{
							refer.FactId = cr.FactId.ToString();
							refer.PersonId = cr.PersonId.ToString();
							refer.ClientId = CheckClientId( cr.FtmId );
							refer.CitationId = cr.CitationId.ToString();
							if ( !refer.IsSelfClosing && refer.Operation != OperationType.Delete )
							{
								refer.Operation = OperationType.Modify;
							}
						}
						else
						{
							// An unmapped reference marked Modify becomes Add, matching the
							// citation rule.
							if ( refer.Operation == OperationType.Modify )
							{
								refer.Operation = OperationType.Add;
							}
						}
					} //end: check citation references
				}

				//Note
				if ( person.Note != null )
				{
					// Modify is set only when an FTM id was found, the note is not self-closing,
					// and it is not a Delete.
					person.Note.Id = GetNoteFtmId( person.Note.AmtId );
					if ( !person.Note.IsSelfClosing && !String.IsNullOrEmpty( person.Note.Id ) && person.Note.Operation != OperationType.Delete )
					{
						person.Note.Operation = OperationType.Modify;
					}
				}

				//Artifacts
				if ( person.Artifacts != null )
				{
					foreach ( ArtifactReference artifactRef in person.Artifacts )
					{
						// The provider is cast to ISyncProvider to reach GetItemFtmId. A null
						// result leaves the artifact reference and all its links untouched.
						string artifactFtmId = ( ( FTM.Data.DF.Sync.ISyncProvider ) this.dataProvider.SyncArtifactProvider ).GetItemFtmId( artifactRef.AmtId );
						if ( artifactFtmId != null )
						{
							artifactRef.Id = artifactFtmId;
							artifactRef.ClientId = artifactFtmId;

							if ( artifactRef.PersonReferences != null )
							{
								foreach ( PersonReference personRef in artifactRef.PersonReferences )
								{
									// The query uses the artifact AmtId, the person id and the
									// Person type. personRef is not part of it, so every person
									// link of this artifact gets the same result.
									string artifactRefFtmId = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(
										artifactRef.AmtId,
										id,
										( int ) FTM.Sync.Data.ArtifactReference.ReferenceType.Person );
									if ( artifactRefFtmId != null )
									{
										personRef.Id = artifactRefFtmId;
										personRef.ClientId = artifactRefFtmId;
									}
								}
							}

							if ( artifactRef.FactReferences != null )
							{
								foreach ( FactReference factRef in artifactRef.FactReferences )
								{
									long factIdLong;
									string factRefAmtId;
									// Resolves only when the fact was found earlier in this
									// person's fact loop and its FTM id is numeric; the value
									// looked up is that FTM fact id.
									if ( factMaping.TryGetValue( factRef.AmtId, out factRefAmtId ) && Int64.TryParse( factRefAmtId, out factIdLong ) )
									{
										string artifactRefFtmId = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(
										artifactRef.AmtId,
										factIdLong,
										( int ) FTM.Sync.Data.ArtifactReference.ReferenceType.Fact );
										if ( artifactRefFtmId != null )
										{
											factRef.Id = artifactRefFtmId;
											factRef.ClientId = artifactRefFtmId;
											factRef.FactId = factIdLong.ToString();
										}
									}
								}
							}
							if ( artifactRef.CitationReferences != null )
							{
								foreach ( CitationReference citationRef in artifactRef.CitationReferences )
								{
									long factIdLong;
									string factRefAmtId;
									// Same rule for citation links, using citationMaping. The
									// parsed number is the citation's FTM id.
									if ( citationMaping.TryGetValue( citationRef.AmtId, out factRefAmtId ) &&
										 Int64.TryParse( factRefAmtId, out factIdLong ) )
									{
										string artifactRefFtmId = this.dataProvider.SyncArtifactReferenceProvider.GetArtifactReferenceFtmId(
												artifactRef.AmtId,
												factIdLong,
												( int ) FTM.Sync.Data.ArtifactReference.ReferenceType.Citation );
										if ( artifactRefFtmId != null )
										{
											citationRef.Id = artifactRefFtmId;
											citationRef.ClientId = artifactRefFtmId;
											citationRef.CitationId = factIdLong.ToString();
										}
									}
								}
							}
						}
					} //end: foreach artifact
				}
			} //end: foreach person


			//repositories
			foreach ( Repository repository in project.Repositories )
			{
				// Id and ClientId both get the stored FTM id. A mapped repository flagged Add is
				// cleared to None, and any other non-Delete operation becomes Modify.
				repository.Id = repository.ClientId = GetRepositoryFtmId( repository.AmtId );
				if ( !repository.IsSelfClosing && !String.IsNullOrEmpty( repository.ClientId ) && repository.Operation != OperationType.Delete )
				{
					if ( repository.Operation == OperationType.Add )
					{
						repository.Operation = OperationType.None;
					}
					else
					{
						repository.Operation = OperationType.Modify;
					}
				}
			}

			//sources
			foreach ( Source source in project.Sources )
			{
				// Same rule as repositories: a mapped source flagged Add becomes None, and other
				// non-Delete operations become Modify.
				source.Id = source.ClientId = GetSourceFtmId( source.AmtId );
				if ( !source.IsSelfClosing && !String.IsNullOrEmpty( source.ClientId ) && source.Operation != OperationType.Delete )
				{

					if ( source.Operation == OperationType.Add )
					{
						source.Operation = OperationType.None;
					}
					else
					{
						source.Operation = OperationType.Modify;
					}
				}
			}

			//artifacts
			foreach ( Artifact artifact in project.Artifacts )
			{
				// Only ClientId is set for artifacts. A mapped artifact flagged Add becomes None,
				// and other operations are left unchanged.
				var artifactFtmId = ( ( FTM.Data.DF.Sync.ISyncProvider ) this.dataProvider.SyncArtifactProvider ).GetItemFtmId( artifact.AmtId );
				if ( artifactFtmId != null )
				{
					artifact.ClientId = artifactFtmId;
					if ( artifact.Operation == OperationType.Add )
					{
						artifact.Operation = OperationType.None;
					}
				}
			}
		}


		/// <summary>
		/// Reverse change FtmId to AmtId
		/// </summary>
		/// <param name="project">Just the updates changelog project</param>
		/// <param name="ftmDatabase">The FTM Database with the DB writer</param>
		/// <param name="fullOnlineTree">The entire project from online to link people to their people, older ftmSync version assume only the updated people tree</param>
		public void ReverseMappingsNew( Project project, IFtmDatabaseNext ftmDatabase, Project fullOnlineTree )
		{
			// Delegates to SyncManagerReverseMapping, passing this manager and its data provider
			// along with the full online tree.
			SyncManagerReverseMapping reverseMappings = new SyncManagerReverseMapping( this, this.dataProvider );
			reverseMappings.ReverseMappingsNew( project, ftmDatabase, fullOnlineTree );
		}
	} //end: SyncManager class
} //end: namespace
