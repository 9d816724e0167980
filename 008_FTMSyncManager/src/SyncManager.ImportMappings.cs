/*
 * Builds the local mapping store, through dataProvider, that links local client ids to online
 * AmtIds for an imported Project. People go first, each with its relationships, facts, citations
 * and their references, note and artifact references. Repositories, sources, artifacts and crop
 * rects follow. Most steps look up an existing mapping by one id or the other before inserting,
 * and a few repair a stored row whose other id disagrees. Progress is reported once per top-level
 * item. Any exception is stored in Error and rethrown wrapped in an ImportMappingsException, so a
 * failure stops the import partway through.
 */
using FTM.Sync.Data;
using FTM.Sync.Shared;
using System;
using System.Linq;
using Relationship = FTM.Data.DF.Sync.DataObjects.Relationship;

namespace FTM.Sync.Manager
{
	public partial class SyncManager : IDisposable
	{
		/// <summary>
		/// When isPreValidateImport is true, a stored person mapping whose AmtId differs from the
		/// incoming one is overwritten, and relationships are not mapped. When setIsTemplateToNull
		/// is true, the template flag is cleared for the AmtIds of each group after that group is
		/// mapped.
		/// </summary>
		public void ImportMappings(Project project, bool isPreValidateImport = false, bool setIsTemplateToNull = false)
		{
			// Counts only the four top-level collections. For example, 3 people, 1 repository, 2
			// sources and no artifacts give a total of 6.
			var total = project.People.Count + project.Artifacts.Count + project.Sources.Count
						+ project.Repositories.Count;
			long cnt = 0;
			try
			{
				//First update identity mappings
				foreach (var person in project.People)
				{
					// Progress advances before the skip checks, so deleted or skipped people still
					// count toward the total.
					ReportImportMappingsProgress(++cnt, total);
					if (person.Operation != OperationType.Delete && !person.SkipMapping)
					{
						// A person without a local Id is logged and nothing under it is mapped,
						// because every later step needs the parsed personId.
						if (string.IsNullOrEmpty(person.Id))
						{
							SyncLog.AddLogEntry("Person: " + person.ToString("f"));
							continue;
						}
						var personId = long.Parse(person.Id);

						// The write starts out as needed for any operation other than None. The
						// three branches below either fill the entity or cancel the write.
						var updateNeeded = person.Operation != OperationType.None;
						var personEntity = new PersonEntity();
						var existingAmtId = dataProvider.SyncPersonProvider.GetPersonAmtId(personId);
						// No stored mapping exists. An entity is only filled when the person
						// actually changed; with OperationType.None, updateNeeded is already
						// false.
						if (existingAmtId == null)
						{
							if (person.Operation != OperationType.None)
							{
								personEntity.createDate = DateTime.UtcNow;
								personEntity.amtId = person.AmtId;
								personEntity.ftmId = long.Parse(person.Id);
							}
						}
						else if (isPreValidateImport && !Equals(existingAmtId, person.AmtId))
						{
							personEntity.createDate = DateTime.UtcNow;
							personEntity.amtId = person.AmtId;
							personEntity.ftmId = personId;
						}
						else
						{
							// A stored mapping exists and is kept as it is. Outside pre-validation
							// it is never overwritten here, even if the AmtIds differ.
							updateNeeded = false;
						}

						if (updateNeeded)
						{
							try
							{
								personEntity.modifyDate = DateTime.UtcNow;

								// PersonEntity.familySearchId is not assigned in this method.
								dataProvider.SyncPersonProvider.AddPerson(personEntity.ftmId, personEntity.amtId, personEntity.familySearchId,
									personEntity.createDate, personEntity.modifyDate, 1); // Note: 1==DataMapState.INSYNC
							}
							catch (Exception ex)
							{
								SyncLog.AddLogEntry("Person: " + person.ToString("f"));
								throw new ImportMappingsException("Add Person", ex);
							}
						}

						// Relationships are mapped only on the real import, not on the
						// pre-validation pass.
						if (!isPreValidateImport)
						{
							foreach (var rel in person.Relationships)
							{
								if (rel.Operation != OperationType.Delete && !string.IsNullOrEmpty(rel.ClientId))
								{
									// Relationships with no role, or no online id, are skipped.
									if (rel.Role != Role.None && !string.IsNullOrEmpty(rel.AmtId))
									{
										if(rel.ClientId != null)
										{
											try
											{
												// Repairs a stored relationship whose AmtId is wrong
												// for this ClientId. A true result means a repair
												// was made and is logged. A failure is logged but
												// does not stop the import.
												if(dataProvider.SyncRelationshipProvider.UpdateRelationshipWithBadAmtId(rel.AmtId, rel.ClientId))
												{
													SyncLog.AddLogEntry("Wrong Relationship AmtId detected! Person: " + person.ToString("f") + " Relationship: " + rel.ToString("f"));
												}
											}
											catch(Exception ex)
											{
												SyncLog.AddLogEntry(ex, "Couldn't fix AmtId");
											}
										}
										// Looks the relationship up by either id, so a new row is
										// inserted only when neither id is mapped yet.
										var relationship = dataProvider.SyncRelationshipProvider.GetRelationshipForAmtIdOrFtmId(rel.AmtId, rel.ClientId);

										if (relationship == null)
										{
											var parts = new RelationshipComposite();
											// The relationship ClientId is a composite. Its
											// Source, Target and Id parts become PersonID, OtherID
											// and OwnerID. A parse failure here is not caught by
											// the inner try and reaches the outer handler.
											parts.ParseFtmRelationship(rel.ClientId);
											relationship = new Relationship
											{
												FtmID = rel.ClientId,
												AmtID = rel.AmtId,
												Type = (int)rel.Role,
												PersonID = long.Parse(parts.Source),
												OtherID = long.Parse(parts.Target),
												OwnerID = long.Parse(parts.Id),
												CreatedTime = rel.CreateDate,
												ModifiedTime = rel.UpdateDate,
											};

											try
											{
												dataProvider.SyncRelationshipProvider.AddRelationship(relationship);
											}
											catch (Exception ex)
											{
												SyncLog.AddLogEntry("Person: " + person.ToString("f"));
												SyncLog.AddLogEntry("Relationship: " + rel.ToString("f"));
												throw new ImportMappingsException("Add Relationship", ex);
											}
										}
									}
								}
							}
						}

						// Iterate over all facts
						foreach (var fact in person.Facts)
						{
							// Facts, citations, the note and artifact references are mapped on
							// both passes, unlike relationships.
							if (fact.Operation == OperationType.Delete || fact.SkipMapping)
								continue;

							if (fact.IsPrivate || string.IsNullOrEmpty(fact.ClientId) || string.IsNullOrEmpty(fact.AmtId))
								continue;

							try
							{
								// First tries to correct an existing row that holds a wrong FtmId.
								// A new fact mapping is added only if no correction was made and
								// no AmtId is stored yet for this ClientId.
								if(!dataProvider.SyncFactProvider.UpdateFactWithBadFtmId(fact.ClientId,fact.AmtId,personId,fact.CreateDate,fact.UpdateDate))
                                {
									if (string.IsNullOrEmpty(dataProvider.SyncFactProvider.GetFactAmtId(fact.ClientId)))
									{
										dataProvider.SyncFactProvider.AddFact(fact.ClientId, fact.AmtId, personId,
											fact.CreateDate, fact.UpdateDate, 1); // Note: 1==DataMapState.INSYNC
									}
								}
							}
							catch (Exception ex)
							{
								SyncLog.AddLogEntry("Person: " + person.ToString("f"));
								SyncLog.AddLogEntry("Fact: " + fact.ToString("f"));
								throw new ImportMappingsException("Add Fact", ex);
							}
						}

						// Iterate over all citations
						foreach (var ci in person.Citations)
						{
							if (ci.Operation == OperationType.Delete || ci.SkipMapping)
								continue;

							// A citation missing either id is only logged, and its references are
							// not processed either.
							if (string.IsNullOrEmpty(ci.AmtId) || string.IsNullOrEmpty(ci.ClientId))
							{
								SyncLog.AddLogEntry("(Empty Citation) Person: " + person.ToString("f"));
								SyncLog.AddLogEntry("(Empty Citation) Citation: " + ci.ToString("f"));
							}
							else
							{
								// The ci.Operation == Added check makes sure that this only happens when the existing DB is corrupt and missing citation references for an existing
								// citation record
								long citationId = 0;
								// Set only in the repair branch below. It makes existing reference
								// mappings of this citation get rewritten with the ids in their
								// composites.
								bool foundByGuidButMissingRefs = false;
								// existingId is the AmtId stored for this ClientId, and ftmId is
								// the ClientId stored for this AmtId. Together they choose among
								// three cases: neither is known, only the ClientId is known on an
								// Add, or anything else.
								var existingId = dataProvider.SyncCitationProvider.GetItemAmtId(ci.ClientId);
								var ftmId = dataProvider.SyncCitationProvider.GetItemFtmId(ci.AmtId);
								if (string.IsNullOrEmpty(existingId) && string.IsNullOrEmpty(ftmId))
								{
									var parts = new CitationComposite();
									parts.ParseCitation(ci.ClientId);
									// When the citation composite carries no owner, the citation
									// is owned by the person being imported.
									var ownerId = string.IsNullOrEmpty(parts.OwnerId) ? personId : long.Parse(parts.OwnerId); //For sack citations, use sackFact as owner
									citationId = long.Parse(parts.Id);
									try
									{
										dataProvider.SyncCitationProvider.AddCitation(ci.ClientId, ci.AmtId, citationId,
											ownerId,
											ci.CreateDate, ci.UpdateDate, 1); // Note: 1==DataMapState.INSYNC
									}
									catch (Exception ex)
									{
										SyncLog.AddLogEntry("Person: " + person.ToString("f"));
										SyncLog.AddLogEntry("Citation: " + ci.ToString("f"));
										throw new ImportMappingsException("Add Citation", ex);
									}
								}
								else if (ci.Operation == OperationType.Add && !string.IsNullOrEmpty(existingId) && string.IsNullOrEmpty(ftmId))
								{
									foundByGuidButMissingRefs = true;
									var parts = new CitationComposite();
									parts.ParseCitation(ci.ClientId);
									var ownerId = string.IsNullOrEmpty(parts.OwnerId) ? personId : long.Parse(parts.OwnerId); //For sack citations, use sackFact as owner
									citationId = long.Parse(parts.Id);
									try
									{
										// The ClientId is already mapped but the AmtId is not, so
										// the stored row is updated to this AmtId instead of a
										// duplicate being inserted.
										dataProvider.SyncCitationProvider.UpdateCitationWithBadFtmId(ci.AmtId, ci.ClientId, citationId, ownerId);
									}
									catch (Exception ex)
									{
										SyncLog.AddLogEntry("Person: " + person.ToString("f"));
										SyncLog.AddLogEntry("Citation: " + ci.ToString("f"));
										throw new ImportMappingsException("Update Citation With Bad FtmId", ex);
									}
								}
								else
								{
									// Covers an AmtId that is already mapped, and a ClientId known
									// without an Add operation. The stored citation id is reused
									// for the references.
									citationId = dataProvider.SyncCitationProvider.GetCitationId(ci.AmtId);
								}

								foreach (var r in ci.References)
								{
									if (r.Operation == OperationType.Delete || r.SkipMapping)
										continue;

									// References missing either id are skipped without logging.
									if (string.IsNullOrEmpty(r.AmtId) || string.IsNullOrEmpty(r.ClientId))
										continue;

									// redundancy check if amtid exists for different citation -> change r.amtid to client amtid
									var ftmIdRef = dataProvider.SyncCitationReferenceProvider.GetItemFtmId(r.AmtId);                                    
                                    if (ftmIdRef == null && r.ClientId != null) 
                                    { 
										// The AmtId is unknown, but the ClientId may be mapped to
										// a different AmtId. In that case the stored row is
										// corrected, and ftmIdRef becomes non-null so no duplicate
										// is added below.
										string wrongAmtId = dataProvider.SyncCitationReferenceProvider.GetItemAmtId(r.ClientId);
										ftmIdRef = wrongAmtId;
										if (wrongAmtId != null)
                                        {
											SyncLog.AddLogEntry("Wrong Citation Reference AmtId detected! Person: " + person.ToString("f") + " Citation: " + ci.ToString("f") + "Reference: " + r.ToString("f"));
											SyncLog.AddLogEntry("Fix AmtId: original-" + wrongAmtId + ", new-" + r.AmtId);
											try
											{
												var refComp = new CitationReferenceComposite();
												refComp.ParseReference(r.ClientId);
												var pId = long.Parse(refComp.PersonId);
												var fId = long.Parse(refComp.FactId);
												var cId = long.Parse(refComp.CitationId);
                                                // A mismatch between the citation id in the
                                                // composite and the resolved citationId is only
                                                // logged. The composite's cId is what gets stored.
                                                if (cId != citationId)
                                                {
													SyncLog.AddLogEntry(String.Format("Wrong Citation Reference citationId/cId {0}/{1} detected!", citationId, cId) + " Person: " + person.ToString("f") + " Citation: " + ci.ToString("f") + "Reference: " + r.ToString("f")); 
												}                                                
												dataProvider.SyncCitationReferenceProvider.UpdateCitationReferenceWithBadAmtId(r.ClientId, r.AmtId, pId, fId, cId);
											}
											catch (Exception ex)
											{
												// Failures while correcting are logged and the
												// import continues.
												SyncLog.AddLogEntry(ex, "Couldn't fix AmtId");
											}
										}
                                    }
									if (ftmIdRef == null)
									{
										var refComp = new CitationReferenceComposite();
										refComp.ParseReference(r.ClientId);
										var pId = long.Parse(refComp.PersonId);
										var fId = long.Parse(refComp.FactId);
										// New references use the citation id resolved above, not
										// the CitationId part of the reference composite.
										var cId = citationId;

										try
										{
											dataProvider.SyncCitationReferenceProvider.AddCitationReference(
												r.ClientId,
												r.AmtId,
												fId,
												pId,
												cId,
												r.CreateDate, r.UpdateDate);
										}
										catch(Exception ex)
										{
											// try campare to ClientId if AmtId is different, since it may be Sack/Bag citation with changed CitationIdx/RefIdx
											bool fixed_it = false;
											// Recovery applies only when the new AmtId is not a
											// person-only reference and the row already stored for
											// the same citation, fact and person holds a
											// person-only AmtId. That row is deleted and the
											// insert is retried. If the retry throws, the
											// exception goes straight to the outer handler.
											if (!IsCitationReferenceToPersonOnlyOnAMT(r.AmtId))
											{
												string fixAmtId = dataProvider.SyncCitationReferenceProvider.GetCitationAmtId(cId, fId, pId);
												if(fixAmtId != null && IsCitationReferenceToPersonOnlyOnAMT(fixAmtId))
                                                {
													dataProvider.SyncCitationReferenceProvider.DeleteByAmtId(fixAmtId);
													dataProvider.SyncCitationReferenceProvider.AddCitationReference(
												r.ClientId,
												r.AmtId,
												fId,
												pId,
												cId,
												r.CreateDate, r.UpdateDate);
													fixed_it = true;
												}
											}
											// When no recovery was possible, the original insert
											// failure is logged and rethrown.
											if(!fixed_it)
                                            {
												SyncLog.AddLogEntry("Person: " + person.ToString("f"));
												SyncLog.AddLogEntry("Citation: " + ci.ToString("f"));
												SyncLog.AddLogEntry("Reference: " + r.ToString("f"));
												throw new ImportMappingsException("Add Citation Reference", ex);
											}
											
										}
									}
									else if (foundByGuidButMissingRefs)
									{
										// The citation was just repaired, so the existing
										// reference mapping is rewritten with the person, fact and
										// citation ids from its own composite.
										var refComp = new CitationReferenceComposite();
										refComp.ParseReference(r.ClientId);
										var pId = long.Parse(refComp.PersonId);
										var fId = long.Parse(refComp.FactId);
										var cId = long.Parse(refComp.CitationId);
										
										if (cId != citationId)
										{
											SyncLog.AddLogEntry(String.Format("Wrong Citation Reference citationId/cId {0}/{1} detected!", citationId, cId) + " Person: " + person.ToString("f") + " Citation: " + ci.ToString("f") + "Reference: " + r.ToString("f"));
										}

										try
										{
											dataProvider.SyncCitationReferenceProvider.UpdateCitationReference(
												r.ClientId,
												r.AmtId,
												fId,
												pId,
												cId);
										}
										catch (Exception ex)
										{
											SyncLog.AddLogEntry("Person: " + person.ToString("f"));
											SyncLog.AddLogEntry("Citation: " + ci.ToString("f"));
											SyncLog.AddLogEntry("Reference: " + r.ToString("f"));
											throw new ImportMappingsException("Update Citation Reference", ex);
										}
									}
								}
							}
						}
						if (setIsTemplateToNull)
						{
							// Clears the template flag for the AmtIds of all of this person's
							// citations, including the ones skipped above.
							if ((person.Citations?.Count ?? 0) > 0)
							{
								SetCitationsIsTemplateToNull(person.Citations.ConvertAll(x => x.AmtId));
							}
						}

						// Note
						if (person.Note != null && !string.IsNullOrEmpty(person.Note.AmtId) && !string.IsNullOrEmpty(person.Note.Id) && person.Note.Operation != OperationType.Delete)
						{
							// The note is handled only when it has both ids and is not being
							// deleted.
							var note = person.Note;
							UpdateNote(note, note.OwnerId, person, person);
						}

						// ArtifactReferences
						foreach (var artifactRef in person.Artifacts)
						{
							if (artifactRef.Operation == OperationType.Delete || artifactRef.SkipMapping)
								continue;

							// Exists is checked before each add. This keeps the person-level
							// reference for an artifact from being added when one is already
							// stored.
							foreach (var persRef in artifactRef.PersonReferences)
							{
								if (persRef.Operation == OperationType.Delete)
									continue;

								if (!dataProvider.SyncArtifactReferenceProvider.Exists(artifactRef.AmtId, personId, (int)OwnerType.Person))
								{
									try
									{
										// For a person reference, the person id is passed as both
										// the person id and the owner id.
										dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(person.Id, artifactRef.AmtId, (int)personId, (int)personId, (int)OwnerType.Person, persRef.CreateDate, persRef.UpdateDate);
									}
									catch (Exception ex)
									{
										SyncLog.AddLogEntry("Person: " + person.ToString("f"));
										SyncLog.AddLogEntry("Artifact: " + artifactRef.ToString("f"));
										SyncLog.AddLogEntry("PRef: " + persRef.ToString("f"));
										throw new ImportMappingsException("Add Artifact Reference", ex);
									}
								}
							}

							foreach (var factRef in artifactRef.FactReferences)
							{
								if (factRef.Operation == OperationType.Delete)
									continue;

								if (string.IsNullOrEmpty(factRef.ClientId))
									continue;

								var factComp = new FactComposite();
								// The fact id comes from the fact's ClientId composite and becomes
								// the owner id of the reference.
								factComp.ParseFact(factRef.ClientId);
								var factId = long.Parse(factComp.Id);

								if (!dataProvider.SyncArtifactReferenceProvider.Exists(artifactRef.AmtId, factRef.ClientId, factId, (int)OwnerType.Fact))
								{
									try
									{
										dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(factRef.ClientId, artifactRef.AmtId, (int)personId, (int)factId, (int)OwnerType.Fact, factRef.CreateDate, factRef.UpdateDate);
									}
									catch (Exception ex)
									{
										SyncLog.AddLogEntry("Person: " + person.ToString("f"));
										SyncLog.AddLogEntry("Artifact: " + artifactRef.ToString("f"));
										SyncLog.AddLogEntry("ARef: " + factRef.ToString("f"));
										throw new ImportMappingsException("AddArtifactReference", ex);
									}
								}
							}

							foreach (var citRef in artifactRef.CitationReferences)
							{
								if (citRef.Operation == OperationType.Delete)
									continue;

								if (string.IsNullOrEmpty(citRef.ClientId))
									continue;

								var citComp = new CitationComposite();
								citComp.ParseCitation(citRef.ClientId);
								// The citation id comes from the citation's ClientId composite,
								// not from the citation mappings above.
								var citationId = long.Parse(citComp.Id);

								if (!dataProvider.SyncArtifactReferenceProvider.Exists(artifactRef.AmtId, citRef.ClientId, citationId, (int)OwnerType.Citation))
								{
									try
									{
										dataProvider.SyncArtifactReferenceProvider.AddArtifactReference(citRef.ClientId, artifactRef.AmtId, (int)personId, (int)citationId, (int)OwnerType.Citation, citRef.CreateDate, citRef.UpdateDate);
									}
									catch (Exception ex)
									{
										SyncLog.AddLogEntry("Person: " + person.ToString("f"));
										SyncLog.AddLogEntry("Artifact: " + artifactRef.ToString("f"));
										SyncLog.AddLogEntry("CRef: " + citRef.ToString("f"));
										throw new ImportMappingsException("Add Artifact Reference", ex);
									}
								}
							}
						}
					}
				}

				// Cleanup old PFG people and facts ATM IDs
				if(setIsTemplateToNull)
				{
					if ((project.People?.Count ?? 0) > 0)
					{
						// Runs once after all people. It clears the template flag for every person
						// AmtId in the project, including skipped people.
						SetPersonAndFactsIsTemplateToNull(project.People.ConvertAll(x => x.AmtId));
					}
				}

				foreach (var repository in project.Repositories)
				{
					ReportImportMappingsProgress(++cnt, total);
					if (repository.Operation != OperationType.Delete && !repository.SkipMapping)
					{
						if (!string.IsNullOrEmpty(repository.AmtId))
						{
							var existingId = dataProvider.SyncRepositoryProvider.GetRepositoryFtmId(repository.AmtId);
							// A result of 0 means the repository's AmtId has no mapping yet.
							// Repositories without an AmtId are never added.
							if (existingId == 0)
							{
								try
								{
									// long.Parse of the ClientId happens inside the try, so a
									// non-numeric ClientId is reported as an "Add Repository"
									// failure.
									dataProvider.SyncRepositoryProvider.AddRepository(long.Parse(repository.ClientId), repository.AmtId, repository.CreateDate, repository.UpdateDate, 1); // Note: 1==DataMapState.INSYNC
								}
								catch (Exception ex)
								{
									SyncLog.AddLogEntry("Repository: " + repository.ToString("f"));
									throw new ImportMappingsException("Add Repository", ex);
								}
							}
						}
					}
				}

				if (setIsTemplateToNull)
				{
					if ((project.Repositories?.Count ?? 0) > 0)
					{
						SetRepositoryIsTemplateToNull(project.Repositories.ConvertAll(x => x.AmtId));
					}
				}

				foreach (var source in project.Sources)
				{
					ReportImportMappingsProgress(++cnt, total);
					if (source.Operation != OperationType.Delete && !source.SkipMapping && !string.IsNullOrEmpty(source.AmtId))
					{
						var existingId = dataProvider.SyncSourceProvider.GetSourceFtmId(source.AmtId);
						// As with repositories, 0 means no mapping, and only then is the source
						// added.
						if (existingId == 0)
						{
							try
							{
								dataProvider.SyncSourceProvider.AddSource(long.Parse(source.ClientId), source.AmtId, source.CreateDate, source.UpdateDate, 1); // Note: 1==DataMapState.INSYNC
							}
							catch (Exception ex)
							{
								SyncLog.AddLogEntry("Source: " + source.ToString("f"));
								throw new ImportMappingsException("Add Source", ex);
							}
						}
					}
				}

				if(setIsTemplateToNull)
				{
					if ((project.Sources?.Count ?? 0) > 0)
					{
						SetSourceIsTemplateToNull(project.Sources.ConvertAll(x => x.AmtId));
					}
				}

				foreach (var artifact in project.Artifacts)
				{
					ReportImportMappingsProgress(++cnt, total);
					// Artifacts with no Id are skipped. The AmtId is not checked here.
					if (artifact.Operation == OperationType.Delete || artifact.Id == null)
						continue;

					// Null means the AmtId is unmapped. The ClientId then decides between a fresh
					// insert and moving an existing ClientId row to this new AmtId.
					var existingId = dataProvider.SyncArtifactProvider.GetItemFtmId(artifact.AmtId);
					if (existingId == null)
					{
						var guidId = artifact.ClientId;
						if (!string.IsNullOrEmpty(guidId))
						{
							var existing = dataProvider.SyncArtifactProvider.GetItemAmtId(guidId);
							// An unparsable or missing Size leaves sizeInBytes at 0.
							long.TryParse(artifact.Size, out var sizeInBytes);
							if (string.IsNullOrEmpty(existing))
							{
								try
								{
									dataProvider.SyncArtifactProvider.AddArtifact(
										guidId,
										artifact.AmtId,
										sizeInBytes,
										artifact.Wid,
										artifact.Name,
										artifact.Date?.Value,
										artifact.Description,
										artifact.AmtWidth,
										artifact.AmtHeight,
										artifact.CreateDate,
										artifact.UpdateDate
									);
								}
								catch (Exception ex)
								{
									SyncLog.AddLogEntry("Artifact: " + artifact.ToString("f"));
									throw new ImportMappingsException("Add Artifact", ex);
								}
							}
							else
							{
								try
								{
									dataProvider.SyncArtifactProvider.UpdateArtifactAmtIDForClientID(
										guidId, //previous clientId
										artifact.AmtId, //New AmtId
										sizeInBytes, //Size
										artifact.Wid, //MediaType
										artifact.Name, artifact.Date?.Value, artifact.Description, artifact.AmtWidth, artifact.AmtHeight,
										artifact.CreateDate,
										artifact.UpdateDate
									);
								}
								catch (Exception ex)
								{
									SyncLog.AddLogEntry("Artifact: " + artifact.ToString("f"));
									throw new ImportMappingsException("Add-Update Artifact", ex);
								}
							}
						}
					}
					else if (!string.IsNullOrEmpty(artifact.AmtId))
					{
						// The artifact is already mapped by AmtId. Its name, date, description and
						// media type are refreshed only when the artifact was added.
						if (artifact.Operation == OperationType.Add)
						{
							dataProvider.SyncArtifactProvider.UpdateArtifactDataUsingAMTID(
								artifact.AmtId, artifact.Name, artifact.Date?.Value, artifact.Description, artifact.Wid
							);
						}

						// Stored dimensions change only when both width and height are positive.
						// For example, 800×0 leaves them as they were.
						if (artifact.AmtWidth > 0)
						{
							if(artifact.AmtHeight > 0)
							{
								dataProvider.SyncArtifactProvider.UpdateArtifactDataByAmtIDWithHeightAndHeight(artifact.AmtId,((long)artifact.AmtWidth),((long)artifact.AmtHeight));
							}							
						}						
					}
				}

				// A null CropRects collection is treated as empty. Each crop still advances the
				// progress counter, although crops are not part of total.
				foreach (var crop in project.CropRects ?? Enumerable.Empty<CropRect>())
				{
					ReportImportMappingsProgress(++cnt, total);
					if (crop == null)
						continue;

					if (string.IsNullOrEmpty(crop.AmtId))
					{
						SyncLog.AddLogEntry($"CropRect.AmtId is null or empty - skipped: {crop.ToString("f")}");
						continue;
					}

					if (string.IsNullOrEmpty(crop.AmtPreferredMediaId))
					{
						SyncLog.AddLogEntry($"CropRect.AmtPreferredMediaId is null or empty - skipped: {crop.ToString("f")}");
						continue;
					}

					if (crop.Operation != OperationType.Delete && !crop.SkipMapping)
					{
						// Tags are fetched by crop.AmtId. The crop updates the tag for its
						// preferred media when one exists, and adds one otherwise.
						var tags = dataProvider.SyncMediaTagProvider.GetMediaTagsByPersonAmtId(crop.AmtId);
						if (!tags.Any(x => x.MediaAmtId == crop.AmtPreferredMediaId))
						{
							dataProvider.SyncMediaTagProvider.AddTag(crop.AmtId, crop.AmtPreferredMediaId, crop.X, crop.Y, crop.Width, crop.Height);
						}
						else
						{
							dataProvider.SyncMediaTagProvider.UpdateTag(crop.AmtId, crop.AmtPreferredMediaId, crop.X, crop.Y, crop.Width, crop.Height);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Keeps the failure in Error. ImportMappingsExceptions thrown above end up wrapped
				// a second time under "Import Mappings".
				Error = ex;
				throw new ImportMappingsException("Import Mappings", ex);
			}
		}
	}
}
