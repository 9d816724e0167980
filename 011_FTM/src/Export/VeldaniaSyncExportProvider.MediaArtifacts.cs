/*
 * Builds a sync Project for a set of media files, with one Artifact per media item. For every
 * person a media item reaches through a link, it also adds a Person whose ArtifactReference
 * carries person, fact and citation references. InitializeProjectArtifactsForMedia drives the work
 * and shares one dictionary of people, keyed by database person ID, with GetPersonFromDictionary,
 * so each person appears once however many media or links reach them. GetArtifactReference then
 * keeps one reference per media item per person, and a cancellation discards all partial work by
 * returning null.
 */
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB.Objects;
using FTM.Shared; 
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared; 
using TaldaTor.Shared.Extensions; 
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace FTM.Export
{
   public partial class VeldaniaSyncExportProvider : ExportProvider
    {
        /// <summary>
        /// mediaItemsDict maps each database media file ID to the amt ID string that becomes the
        /// artifact's AmtId and the AmtId of every reference created for it. The result is null for
        /// a null manager, a null or empty dictionary, or a cancellation seen at any check.
        /// </summary>
        public static Project InitializeProjectArtifactsForMedia(DataManager dbManager, SyncManager syncManager, Dictionary<int, string> mediaItemsDict,CancellationToken token)
        {
            if (dbManager == null || mediaItemsDict == null || mediaItemsDict.Count == 0)
            {
                return null;
            }

            // The project takes its Id from the stored ProjectID setting and its Name from the
            // tree file name without extension, so Smith.ftm yields Smith.
            var projectId = dbManager.NextDB.DbSettingsManager.Get("ProjectID");

            var project = new Project();
            project.Id = projectId.Value;
            project.Name = Path.GetFileNameWithoutExtension(dbManager.NextDB.FileName);

            // Shared across all media items, so a person linked to several of them gets a single
            // Person whose Artifacts list collects every one.
            var peoples = new Dictionary<string, Person>();

            foreach (var item in mediaItemsDict)
            {
                // Checked once per media item; returning null instead of a partial project means
                // callers see either a complete result or none.
                if (token.IsCancellationRequested)
                    return null;

                var mediaId = item.Key;
                var amtId = item.Value;

                var mediaIdStr = mediaId.ToString();
                var dbMediaFile = dbManager.NextDB.DbMediaFileManager.Get(mediaId);

                var mediafile = dbMediaFile.FileName;
                // A stored name starting with ~\ is relative to the tree's media directory, and
                // only the tilde is dropped: ~\img\a.jpg becomes MediaDirectory followed by
                // \img\a.jpg. Other names are used as stored.
                if (mediafile.IndexOf(@"~\").Equals(0)) mediafile = dbManager.NextDB.MediaDirectory + mediafile.Substring(1);

                var artifact = new Artifact();
                artifact.AmtId = amtId;
                artifact.Operation = OperationType.Add;

                var mlinks = dbManager.NextDB.DbMediaLinkManager.GetMediaLinks(mediaId);

                // A media item counts as tree-owned when it has no links at all, or exactly one
                // link and that link points to a master source; with two or more links it is never
                // tree-owned.
                artifact.IsTreeOwned = mlinks == null ||
                                            mlinks.Count == 0 ||
                                            (mlinks.Count == 1 && mlinks[0].LinkedDataObject is IDbMasterSource);

                // With exactly one link, a source object whose SourceLinks is null or empty also
                // makes the item tree-owned.
                if (!artifact.IsTreeOwned && mlinks != null && mlinks.Count == 1)
                {
                    if (mlinks[0].LinkedDataObject is IDbSource source)
                    {
                        if (source.SourceLinks == null || source.SourceLinks.Count == 0)
                            artifact.IsTreeOwned = true;
                    }
                }

                var tags = dbManager.NextDB.DbTagManager.GetTags(dbMediaFile);
                if (tags != null && tags.Count > 0)
                {
                    // The category list is created only when the media item has tags, and a tag
                    // name is added once even if two tags share it.
                    if (artifact.ClientCategories == null)
                        artifact.ClientCategories = new List<string>();

                    foreach (var tag in tags)
                    {
                        if (token.IsCancellationRequested)
                            return null;

                        if (!artifact.ClientCategories.Contains(tag.Name))
                            artifact.ClientCategories.Add(tag.Name);
                    }
                }

                // Name falls back to an empty string when there is no caption, and Id and ClientId
                // below are both the database media ID as a string.
                artifact.Name = string.IsNullOrEmpty(dbMediaFile.Caption) ? string.Empty : dbMediaFile.Caption;
                artifact.Date = new Date {Value = dbMediaFile.FileDate};
                artifact.Description = dbMediaFile.Description;
                artifact.Id = mediaIdStr;
                artifact.ClientId = artifact.Id;
                artifact.IsPrivate = dbMediaFile.IsPrivate;
                // ClientFileName is the resolved path's name without extension, while SubType
                // comes from the stored name: its extension without the dot, lower-cased. So
                // photo.JPG gives jpg, and a name with no extension gives an empty string.
                artifact.ClientFileName = Path.GetFileNameWithoutExtension(mediafile);
                var subtype = Path.GetExtension(dbMediaFile.FileName);
                artifact.SubType = string.IsNullOrEmpty(subtype) ? string.Empty : subtype.Substring(1).ToLower();

                if (token.IsCancellationRequested)
                    return null;

                // The note is exported as an Add owned by the media file. Its AmtId is the
                // composite of owner type, media ID and note ID, while its Id is the plain note
                // ID.
                if (dbMediaFile.Notes != null && dbMediaFile.Notes.Count > 0)
                {
                    //medias canot have more than one note for now
                    var note = dbMediaFile.Notes[0];

                    var rttfNote = new Note();
                    rttfNote.OwnerType = NoteOwnerType.Media;
                    rttfNote.IsResearchNote = false;
                    rttfNote.OwnerId = dbMediaFile.ID;
                    rttfNote.Operation = OperationType.Add; 
                    rttfNote.Value = note.Text;
                   
                    rttfNote.Id = note.ID.ToString();
                    rttfNote.AmtId = SyncTransforms.Default.GetNoteCompositeId(rttfNote.OwnerType, rttfNote.OwnerId, note.ID);
                    rttfNote.IsPrivate = note.Private;
                    artifact.RtfNote = rttfNote;
                }

                // Called with ref after all fields are set and before the artifact is added, so
                // the project receives the artifact as this call leaves it.
                UpdateMediaExtenstion(ref artifact);

                // The artifact is added even when no link follows, so unlinked media still reach
                // the project; links only add People and references.
                project.Artifacts.Add(artifact);

                // A continue inside the link loop below skips only the current link, not the rest
                // of this media item.
                if (mlinks == null) continue;
                foreach (var mlink in mlinks)
                {
                    // A direct person link gives that person the artifact reference and one
                    // PersonReference to themselves; the Id check stops a repeated link from
                    // adding a second one.
                    if (mlink.TableId == NextDbPersonMetaData.Table.LinkTableID)
                    {
                        var person = dbManager.NextDB.DbPersonManager.Get(mlink.LinkId);
                        if (person == null) continue;

                        var veldaniaPerson = GetPersonFromDictionary(person, syncManager, ref peoples);

                        if (veldaniaPerson == null) continue;

                        var artiRefId = mediaIdStr;
                        var artiRef = GetArtifactReference(artiRefId, amtId, ref veldaniaPerson);
                        if (artiRef != null)
                        {
                            var personIdStr = person.ID.ToString();


                            if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == personIdStr) == null)
                            {
                                var personRef = new PersonReference();
                                personRef.AmtId = syncManager.GetPersonAmtId(person.ID);
                                personRef.Id = personIdStr;
                                artiRef.AddPersonReference(personRef);
                            }
                        }
                        

                        // When this media file is the person's preferred one, ImageId is set to
                        // the media ID string, so media 42 gives ImageId 42.
                        if (person.PreferredMediaFileId == mlink.MediaFileID)
                        {
                            veldaniaPerson.ImageId = artiRefId;
                        }
                    }
                    else if (mlink.TableId == NextDbFactMetaData.Table.LinkTableID)
                    {
                        var fact = dbManager.NextDB.DbFactManager.Get(mlink.LinkId);
                        if (fact == null) continue;

                        // The fact's owner decides which references are made: a fact owned by a
                        // person gets one FactReference for that person, and a fact owned by a
                        // relationship with a positive ID gets one for each partner.
                        var factObj = dbManager.NextDB.DbFactManager.GetAssociatedObject(fact);

                        if (factObj is IDbPerson)
                        {
                            var person = factObj as IDbPerson;
                            var veldaniaPerson = GetPersonFromDictionary(person, syncManager, ref peoples);
                            if (veldaniaPerson == null) continue;

                            var artiRef = GetArtifactReference(mediaIdStr, amtId, ref veldaniaPerson);
                            if (artiRef == null) continue;

                            var personIdStr = person.ID.ToString();

                            var factReference = new FactReference();
                            const bool isRelation = false;
                            // The composite id combines the fact ID, a false relation flag and the
                            // person ID. Id and ClientId share it, and the AmtId is looked up from
                            // it. Only person facts get a Token, derived from the fact type.
                            factReference.ClientId = SyncTransforms.Default.GetFactCompositeId(fact.ID, isRelation, person.ID);
                            factReference.Id = factReference.ClientId;
                            factReference.AmtId = syncManager.GetFactAmtId(factReference.Id);
                            factReference.FactId = fact.ID.ToString();
                            factReference.PersonId = personIdStr;
                            factReference.Token = SyncTransforms.Default.GetFactTokenName((FactTypeID)fact.FactTypeId);
                            artiRef.AddFactReference(factReference);

                            if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == personIdStr) == null)
                            {
                                var personRef = new PersonReference();
                                personRef.AmtId = syncManager.GetPersonAmtId(person.ID);
                                personRef.Id = personIdStr;
                                artiRef.AddPersonReference(personRef);
                            }
                        }
                        else if ((factObj is IDbRelationship) && factObj.ID > 0)
                        {
                            // If either partner is not found in the database, the continue skips
                            // this link before anything is added. Each partner gets a
                            // FactReference built with the relation flag set and their own ID, so
                            // the two composites differ only in the person ID.
                            var relationship = factObj as IDbRelationship;

                            var person1 = dbManager.NextDB.DbPersonManager.Get(relationship.Person1ID);
                            if (person1 == null) continue;
                            var person1IdStr = person1.ID.ToString();

                            var person2 = dbManager.NextDB.DbPersonManager.Get(relationship.Person2ID);
                            if (person2 == null) continue;
                            var person2IdStr = person2.ID.ToString();

                            var person1Veldania = GetPersonFromDictionary(person1, syncManager, ref peoples);
                            var person2Veldania = GetPersonFromDictionary(person2, syncManager, ref peoples);
                            const bool isRelation = true;

                            if (person1Veldania != null && person2Veldania != null)
                            {
                                var artiRef = GetArtifactReference(mediaIdStr, amtId, ref person1Veldania);
                                if (artiRef != null)
                                {
                                    var factReference = new FactReference();
                                    factReference.ClientId = SyncTransforms.Default.GetFactCompositeId(fact.ID, isRelation, person1.ID);
                                    factReference.Id = factReference.ClientId;
                                    factReference.AmtId = syncManager.GetFactAmtId(factReference.Id);
                                    factReference.FactId = fact.ID.ToString();
                                    factReference.PersonId = person1IdStr;
                                    artiRef.AddFactReference(factReference);

                                    if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == person1IdStr) == null)
                                    {
                                        var personRef = new PersonReference();
                                        personRef.AmtId = syncManager.GetPersonAmtId(person1.ID);
                                        personRef.Id = person1IdStr;
                                        artiRef.AddPersonReference(personRef);
                                    }
                                }

                                artiRef = GetArtifactReference(mediaIdStr, amtId, ref person2Veldania);
                                if (artiRef != null)
                                {
                                    var factReference = new FactReference();
                                    factReference.ClientId = SyncTransforms.Default.GetFactCompositeId(fact.ID, isRelation, person2.ID);
                                    factReference.Id = factReference.ClientId;
                                    factReference.AmtId = syncManager.GetFactAmtId(factReference.Id);
                                    factReference.FactId = fact.ID.ToString();
                                    factReference.PersonId = person2IdStr;
                                    artiRef.AddFactReference(factReference);

                                    if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == person2IdStr) == null)
                                    {
                                        var personRef = new PersonReference();
                                        personRef.AmtId = syncManager.GetPersonAmtId(person2.ID);
                                        personRef.Id = person2IdStr;
                                        artiRef.AddPersonReference(personRef);
                                    }
                                }
                            }
                        }
                    }
                    else if (mlink.TableId == NextDbSourceMetaData.Table.LinkTableID)//citation
                    {
                        // A link in the source table is resolved as a citation. Each of the
                        // citation's links to a person-owned fact adds a CitationReference, built
                        // from the citation and person IDs, plus a PersonReference to that
                        // person's artifact reference. Links to other tables and
                        // relationship-owned facts are skipped.
                        var citation = dbManager.NextDB.DbCitationManager.Get(mlink.LinkId);
                        if (citation == null) continue;

                        var links = dbManager.NextDB.DbCitationLinkManager.GetSourceLinks(citation.ID);

                        foreach (var link in links)
                        {
                            if (link.TableId != NextDbFactMetaData.Table.LinkTableID) continue;

                            var fact = dbManager.NextDB.DbFactManager.Get(link.LinkId);
                            if (fact == null) continue;

                            var factObj = dbManager.NextDB.DbFactManager.GetAssociatedObject(fact);

                            if (factObj is IDbPerson)
                            {
                                var person = factObj as IDbPerson;
                                var veldaniaPerson = GetPersonFromDictionary(person, syncManager, ref peoples);
                                if (veldaniaPerson == null) continue;

                                var artiRef = GetArtifactReference(mediaIdStr, amtId, ref veldaniaPerson);
                                if (artiRef == null) continue;

                                var cItationReference = new CitationReference();
                                cItationReference.Id = SyncTransforms.Default.GetCitationCompositeId(citation.ID, person.ID);
                                cItationReference.AmtId = syncManager.GetCitationAmtId(cItationReference.Id);
                                artiRef.AddCitationReference(cItationReference);

                                if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == person.ID.ToString()) == null)
                                {
                                    var personRef = new PersonReference();
                                    personRef.AmtId = syncManager.GetPersonAmtId(person.ID);
                                    personRef.Id = person.ID.ToString();
                                    artiRef.AddPersonReference(personRef);
                                }
                            }
                        } 
                    }
                    else if (mlink.TableId == NextDbRelationshipMetaData.Table.LinkTableID)
                    {
                        // A direct relationship link gives the media to both partners
                        // independently, so a missing Person1 does not stop Person2 from getting
                        // it. No fact or citation reference is added here.
                        var relationship = dbManager.NextDB.DbRelationshipManager.Get(mlink.LinkId);

                        if (relationship == null) continue;

                        var person = dbManager.NextDB.DbPersonManager.Get(relationship.Person1ID);

                        if (person != null)
                        {
                            var veldaniaPerson = GetPersonFromDictionary(person, syncManager, ref peoples);
                            if(veldaniaPerson != null)
                            {
                                var artiRef = GetArtifactReference(mediaIdStr, amtId, ref veldaniaPerson);

                                if (artiRef != null)
                                {
                                    var personIdStr = person.ID.ToString();
                                    if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == personIdStr) == null)
                                    {
                                        var personRef = new PersonReference();
                                        personRef.AmtId = syncManager.GetPersonAmtId(person.ID);
                                        personRef.Id = person.ID.ToString();
                                        artiRef.AddPersonReference(personRef);
                                    }
                                }
                            }
                        }

                        person = dbManager.NextDB.DbPersonManager.Get(relationship.Person2ID);

                        if (person != null)
                        {
                            var veldaniaPerson = GetPersonFromDictionary(person, syncManager, ref peoples);
                            if(veldaniaPerson != null)
                            {
                                var artiRef = GetArtifactReference(mediaIdStr, amtId, ref veldaniaPerson);

                                if (artiRef != null)
                                {
                                    var personIdStr = person.ID.ToString();
                                    if (artiRef.PersonReferences.FirstOrDefault(item1 => item1.Id == personIdStr) == null)
                                    {
                                        var personRef = new PersonReference();
                                        personRef.AmtId = syncManager.GetPersonAmtId(person.ID);
                                        personRef.Id = person.ID.ToString();
                                        artiRef.AddPersonReference(personRef);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Each person reached by any link appears once, with Operation Modify, holding only
            // the artifact references built above.
            project.People = peoples.Values.ToList();

            return project;
        }

        /// <summary>
        /// Lower-case extensions without the leading dot, the same form as SubType.
        /// </summary>
        private static readonly List<string> _supportedMediaExtensions = new List<string>
        {
            "bmp", "tif", "tiff", "gif", "png", "jpg", "jpeg", "j2k",
            "doc", "docx", "rtf", "txt", "pdf", "ftms", "wpd", "wps", "wks", "pps", "ppt", "xls", "xlsx",
            "psd", "ai", "psp", "raw", "emf", "wmf", "eps", "mp3", "wav", "wma",
            "avi", "flv", "mp4", "mpg", "mov", "rm", "wmv",
            "indd", "pages", "pct", "pict", "mac", "pnt", "mcw"
        };

        /// <summary>
        /// Finds the person's reference for this media by Id and creates it on first use, so one
        /// person linked to the same media through several links shares a single reference. The
        /// AmtId is set only at creation, and person.Artifacts must be non-null, which
        /// GetPersonFromDictionary ensures for every person it returns.
        /// </summary>
        private static ArtifactReference GetArtifactReference(string mediaID, string amtId, ref Person person)
        {
            if (person.Artifacts.FirstOrDefault(t => t.Id == mediaID) == null)
            {
                var reference = new ArtifactReference();
                reference.AmtId = amtId;
                reference.Id = mediaID.ToString();
                person.Artifacts.Add(reference);
            }

            return person.Artifacts.FirstOrDefault(t => t.Id == mediaID);
        }

        /// <summary>
        /// Returns the single Person for a database person, creating it on first request with the
        /// sync AmtId, Operation Modify and an empty Artifacts list. Keying by the ID string is
        /// what keeps duplicates out of project.People.
        /// </summary>
        private static Person GetPersonFromDictionary(IDbPerson dbPerson, SyncManager syncManager, ref Dictionary<string, Person> peoples)
        {
            var personStr = dbPerson.ID.ToString();
            if (!peoples.ContainsKey(personStr))
            {
                var Person = new Person();
                Person.Id = personStr;
                Person.AmtId = syncManager.GetPersonAmtId(dbPerson.ID);
                Person.Operation = OperationType.Modify;
                Person.Artifacts = new List<ArtifactReference>();
                peoples.Add(personStr, Person);
            }

            return peoples[personStr];
        }

        /// <summary>
        /// An item marked Add becomes Modify when it already has a non-empty AmtId. Any other
        /// operation, or an Add whose AmtId is null or empty, is left unchanged.
        /// </summary>
        private void ValidateOperation(Identity item)
        {
            if (item.Operation == OperationType.Add)
                if (!string.IsNullOrEmpty(item.AmtId))
                    item.Operation = OperationType.Modify;
        }
        
   }



}
