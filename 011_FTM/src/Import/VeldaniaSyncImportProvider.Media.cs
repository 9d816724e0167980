/*
 * Imports media from a synced project into the local database and links it to people, facts and
 * citations. ProcessMedia runs over the project's artifacts and resolves each AmtId to a local
 * media-file ID through the sync manager. It then deletes, skips, creates or updates the media
 * file, writing an HTML file for metadata-only artifacts and queuing downloads for artifacts with
 * a Location. ProcessMediaReferences runs per person: it reads and extends the _mediaAmtFtmLookup
 * that ProcessMedia builds (its artifact part is skipped while that lookup is null), links media
 * to the person, facts and citations, and writes local IDs back onto the reference objects. Tags
 * are cached lazily in _mediaTags, queued downloads collect in _mediaToDownload keyed by
 * lower-cased file name, and DoInstrumentDetails reports project counts on full syncs only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Export;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Composite;
using FTM.Services;
using FTM.Sync.Shared;

namespace FTM.Import
{
    public partial class VeldaniaSyncImportProvider : ImportProvider
    {
        #region Media Methods

        /// <summary>
        /// Settles which media file is the person's preferred one and writes local IDs onto the
        /// person's artifact, person, fact and citation references. An existing local preference
        /// wins over the incoming ImageId unless the sync is incremental and the remote stamp is
        /// newer than the local link.
        /// </summary>
        private void ProcessMediaReferences(IDbPerson dbPerson, Person pPerson)
        {
        // medLink is the person's link to the current preferred file, or null when there is none.
        // The precedence checks below treat a null link as "no local preference to protect".
        IDbMediaLink medLink = dbPerson.PreferredMediaFile != null ? dbPerson.GetMediaLink(dbPerson.PreferredMediaFile.ID) : null;

            // On an incremental sync, an empty ImageId means the remote side has no preferred
            // photo. The local one is cleared only when the local link predates the last sync or
            // the remote clearing is itself new, so a photo chosen locally since the last sync
            // survives.
            if (this._isIncrementalSync)
            {
                if (string.IsNullOrEmpty(pPerson.ImageId))
                {
                    if (dbPerson.PreferredMediaFile?.IsPrivate != true && medLink != null)
                    {
                        if (!IsObjectNewSinceLastSync(medLink.UpdateDate) || this.IsObjectNewSinceLastSync(pPerson.ImageIdDateStamp))
                        {
                            // 0 is the "no preferred file" value; the checks further down test
                            // against it.
                            dbPerson.PreferredMediaFileId = 0;
                            dbPerson.Save();
                        }
                    }
                }
            }
            if(pPerson.Artifacts != null && this._mediaAmtFtmLookup != null)
            {
                #region isVersioning: Maintain a local dictionary of citation/fact's AmtId/FtmId mapping
                // Maps each fact's and citation's AmtId to its ClientId. These become the Id of
                // matching fact and citation references below, and the local DB id is the fallback
                // when an AmtId is absent.
                Dictionary<string, string> matchedCitesDic = new Dictionary<string, string>();
                Dictionary<string, string> matchedFactsDic = new Dictionary<string, string>();
                foreach (Fact citation in pPerson.Facts)
                {
                    if (!string.IsNullOrEmpty(citation.AmtId))
                    {
                       // A duplicate AmtId is only logged; the first fact's ClientId is kept.
                       if(matchedFactsDic.ContainsKey(citation.AmtId))
                        {
                            SyncLog.AddLogEntry("Dictionary already contains items with AmtId " + citation.AmtId);
                        }
                        else
                        {
                            matchedFactsDic.Add(citation.AmtId, citation.ClientId);
                        }
                       
                    }
                }
                // As with facts, citations without an AmtId are not mapped.
                foreach (Citation citation in pPerson.Citations)
                {
                    if (string.IsNullOrEmpty(citation.AmtId))
                        continue;
                    if(matchedCitesDic.ContainsKey(citation.AmtId))
                    {
                        SyncLog.AddLogEntry("Dictionary already contains items with AmtId " + citation.AmtId);
                    }
                    else
                    {
                        matchedCitesDic.Add(citation.AmtId, citation.ClientId);
                    }
                }
                #endregion
                // Fallback for a person with no artifact entries but an ImageId that changed since
                // the last sync: the preferred file is resolved straight from the sync manager's
                // mapping.
                if (pPerson.Artifacts.Count == 0 && !string.IsNullOrEmpty(pPerson.ImageId) && this.IsObjectNewSinceLastSync(pPerson.ImageIdDateStamp))
                {	
                    // if there are no media items with the preferred flag set then check the person object for the preferred media item
                    string artifactFTMID = _syncManager.GetArtifactFtmIdByAmtId(pPerson.ImageId);
                    int ftmIdVal;
                    // Skipped when there is no mapping, the mapping isn't an integer, or the file
                    // is already the preferred one.
                    if (!string.IsNullOrEmpty(artifactFTMID) && int.TryParse(artifactFTMID, out ftmIdVal) && dbPerson.PreferredMediaFileId != ftmIdVal)
                    {	
                        IDbMediaFile dbMediaFile = this._ftmDatabase.DbMediaFileManager.Get(ftmIdVal);
                        // if the preferred has already been set, or the local file is gone, then skip
                        if (dbMediaFile != null && !(dbPerson.PreferredMediaFileId != 0 && medLink != null && (!this._isIncrementalSync || pPerson.ImageIdDateStamp.Ticks <= medLink.UpdateDate.Ticks)))
                        {	
                            dbPerson.PreferredMediaFileId = ftmIdVal;
                            dbPerson.Save();
                            SendUpPreferredPhoto(dbPerson, pPerson.ImageId, ftmIdVal);
                            // The link is added only when missing, so the person never gets the
                            // same file twice.
                            if (this.FtmDatabase.DbMediaLinkManager.GetMediaLink(dbMediaFile.ID, dbPerson) == null)
                                dbPerson.AddMediaFile(dbMediaFile, 0);
                        }
                    }
                }

                // Each artifact is first resolved to a local media-file ID. A zero ID means "not
                // mapped" and leaves every reference on that artifact untouched.
                foreach (ArtifactReference artifact in pPerson.Artifacts)
                {
                    // check to see if the artifact has been deleted in the 
                    // FTM Desktop client but not yet replicated back to User DB
                    if (WasDeletedOnFtm(VeldaniaSyncExportProvider.GetDeletedArtifactHash(artifact.AmtId)))
                    {
                        // Flagged so that later mapping ignores it; none of the linking below runs
                        // for it.
                        artifact.SkipMapping = true;
                        continue;
                    }

                    long ftmId;
                    // The local lookup is checked first, then the sync manager, and a successful
                    // parse is cached for later people. A failed lookup or parse leaves ftmId at
                    // 0.
                    if (!this._mediaAmtFtmLookup.TryGetValue(artifact.AmtId, out ftmId))
                    {
                        string artifactFTMID = _syncManager.GetArtifactFtmIdByAmtId(artifact.AmtId);
                        if (!string.IsNullOrEmpty(artifactFTMID) && long.TryParse(artifactFTMID, out ftmId))
                        {
                            _mediaAmtFtmLookup.Add(artifact.AmtId, ftmId);
                        }
                    }

                    // A non-zero ID may still point to a file removed locally; that is detected
                    // next.
                    if (ftmId != 0)
                    {
                        // update the media item
                        IDbMediaFile dbMediaFile = this._ftmDatabase.DbMediaFileManager.Get((int)ftmId);

                        // if the FTM ID doesn't exist then it was deleted, so remove it from the lookup
                        // and delete the artifact from the sync token file
                        if (dbMediaFile == null)
                        {
                            // The stale mapping is removed from both the lookup and the sync data
                            // so that later people don't resolve it again.
                            if (_mediaAmtFtmLookup.ContainsKey(artifact.AmtId))
                            {
                                _mediaAmtFtmLookup.Remove(artifact.AmtId);
                                _syncManager.DeleteArtifact(artifact.AmtId);
                            }
                            ftmId = 0;
                            continue;
                        }
                        else
                        {
                            // The artifact reference now carries the local media-file ID in both
                            // Id and ClientId.
                            artifact.Id = ftmId.ToString();
                            artifact.ClientId = ftmId.ToString();
                            // When this artifact is the person's ImageId, the same precedence rule
                            // as the fallback path decides whether it becomes the preferred file.
                            if (pPerson.ImageId == artifact.AmtId && !(dbPerson.PreferredMediaFileId != 0 && medLink != null && (!this._isIncrementalSync || pPerson.ImageIdDateStamp.Ticks <= medLink.UpdateDate.Ticks)))
                            {
                                if (this.FtmDatabase.DbMediaLinkManager.GetMediaLink(dbMediaFile.ID, dbPerson) == null)
                                    dbPerson.AddMediaFile(dbMediaFile, 0);
                                dbPerson.PreferredMediaFileId = dbMediaFile.ID;
                                dbPerson.Save();

                                // The preferred photo is sent up unless the project artifact is
                                // flagged missing; an artifact not found in the project still
                                // counts as sendable.
                                Artifact normalArtifact = _project.Artifacts.FirstOrDefault(a => a.AmtId == artifact.AmtId);
                                if ((normalArtifact == null || !normalArtifact.IsMissingInFtm))
                                {
                                    SendUpPreferredPhoto(dbPerson, pPerson.ImageId, dbMediaFile.ID);
                                }
                            }
                        }

                        if (artifact.PersonReferences != null && artifact.PersonReferences.Count > 0)
                        {
                            foreach (PersonReference personRef in artifact.PersonReferences)
                            {
                                // skip if it is a delete operation
                                if (personRef.Operation == OperationType.Delete || personRef.Operation == OperationType.None)
                                {
                                    continue;
                                }

                                // check to see if the linked object has been deleted in the 
                                // FTM Desktop client but not yet replicated back to User DB
                                if (WasDeletedOnFtm(VeldaniaSyncExportProvider.GetDeletedMediaReferenceHash(artifact.AmtId, pPerson.AmtId)))
                                {
                                    continue;
                                }

                                // Repeated person references on one artifact still produce a
                                // single link because the existing link is checked first.
                                if (FtmDatabase.DbMediaLinkManager.GetMediaLink(dbMediaFile.ID, dbPerson) == null)
                                    dbPerson.AddMediaFile(dbMediaFile, 0);

                                // The person reference receives the media-file ID, not a person
                                // ID.
                                personRef.Id = ftmId.ToString();
                                personRef.ClientId = ftmId.ToString();
                            }
                        }

                        if (artifact.FactReferences != null && artifact.FactReferences.Count > 0)
                        {
                            foreach (FactReference factReference in artifact.FactReferences)
                            {
                                // skip if it is a delete operation
                                if (factReference.Operation == OperationType.Delete)
                                {
                                    continue;
                                }

                                // check to see if the linked object has been deleted in the 
                                // FTM Desktop client but not yet replicated back to User DB
                                if (WasDeletedOnFtm(VeldaniaSyncExportProvider.GetDeletedMediaReferenceHash(artifact.AmtId, factReference.AmtId)))
                                {
                                    continue;
                                }

                                int fctId;
                                // _currentPersonFactLookup maps a fact AmtId to its local fact ID.
                                // References to facts that are not in it are left unchanged.
                                if (this._currentPersonFactLookup.TryGetValue(factReference.AmtId, out fctId))
                                {
                                    IDbFact dbFact = this.FtmDatabase.DbFactManager.Get(fctId);

                                    if (dbFact != null && FtmDatabase.DbMediaLinkManager.GetMediaLink(dbMediaFile.ID, dbFact) == null)
                                    {
                                        dbFact.AddMediaFile(dbMediaFile);
                                    }
                                    string sourceId;
                                    // Id falls back to the local fact ID. For example, fact AmtId
                                    // "x" with ClientId "c1" gives Id "c1"; a fact absent from the
                                    // person's fact list but mapped to 42 gives "42". FactId is
                                    // always the local ID.
                                    if(!matchedFactsDic.TryGetValue(factReference.AmtId, out sourceId))
                                    {
                                        sourceId = fctId.ToString();
                                    }
                                    factReference.FactId = fctId.ToString();
                                    factReference.Id = sourceId;
                                    factReference.ClientId = factReference.Id;
                                }
                            }
                        }

                        if (artifact.CitationReferences != null && artifact.CitationReferences.Count > 0)
                        {
                            foreach (CitationReference citdRef in artifact.CitationReferences)
                            {
                                // skip if it is a delete operation
                                if (citdRef.Operation == OperationType.Delete)
                                {
                                    continue;
                                }

                                // check to see if the linked object has been deleted in the 
                                // FTM Desktop client but not yet replicated back to User DB
                                if (WasDeletedOnFtm(VeldaniaSyncExportProvider.GetDeletedMediaReferenceHash(artifact.AmtId, citdRef.AmtId)))
                                {
                                    continue;
                                }

                                int srcId;
                                // Same scheme as facts, using the per-person citation lookup;
                                // CitationId gets the local ID and Id the citation's ClientId when
                                // it is known.
                                if (this._currentPersonCiteLookup.TryGetValue(citdRef.AmtId, out srcId))
                                {
                                    IDbSource dbSource = this.FtmDatabase.DbCitationManager.Get(srcId);

                                    if (dbSource != null && FtmDatabase.DbMediaLinkManager.GetMediaLink(dbMediaFile.ID, dbSource) == null)
                                    {
                                        dbSource.AddMediaFile(dbMediaFile);
                                    }
                                    string citationId;
                                    if(!matchedCitesDic.TryGetValue(citdRef.AmtId, out citationId))
                                    {
                                        citationId = srcId.ToString();
                                    }
                                    citdRef.CitationId = srcId.ToString();
                                    citdRef.Id = citationId;
                                    citdRef.ClientId = citdRef.Id;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each pair in _currentPersonReplicatedCitations is read as old citation ID to new
        /// citation ID. Every media file on the old citation is added to the new one; pairs with a
        /// missing side, or the same ID on both sides, are skipped.
        /// </summary>
        private void ProcessReplicatedCitations(IDbPerson dbPerson, Person pPerson)
        {
            if (this._currentPersonReplicatedCitations == null || this._currentPersonReplicatedCitations.Count == 0)
                return;

            foreach (KeyValuePair<int, int> citationPair in this._currentPersonReplicatedCitations)
            {
                IDbSource oldCitation = this._ftmDatabase.DbCitationManager.Get(citationPair.Key);
                IDbSource newCitation = this._ftmDatabase.DbCitationManager.Get(citationPair.Value);
                if (oldCitation != null && newCitation != null && oldCitation.ID != newCitation.ID)
                {
                    IList<IDbMediaFile> oldCitationMedia = oldCitation.MediaFiles;
                    if (oldCitationMedia == null || oldCitationMedia.Count == 0)
                        continue;
                    foreach (IDbMediaFile idbMediaFile in oldCitationMedia)
                    {
                        newCitation.AddMediaFile(idbMediaFile);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the media file's tags match the artifact's ClientCategories. For example, current
        /// tags {A, B} and client categories {B, C} give: A detached, C attached, B untouched. On a
        /// full sync no current tags are read, so every client tag is attached.
        /// </summary>
        private void ProcessMediaTags(IDbMediaFile dbMediaFile, Artifact pArtifact)
        {
            // Built once per provider from all existing media tags, keyed by name; the first tag
            // seen for a name wins.
            if (this._mediaTags == null)
            {
                this._mediaTags = new Dictionary<string, IDbTag>();
                IList<IDbTag> allMediaTags = FtmDatabase.DbTagManager.GetAllTags(NextDbMediaFileMetaData.Table.LinkTableID);
                if (allMediaTags != null && allMediaTags.Count > 0)
                {
                    foreach (IDbTag dbmediatag in allMediaTags)
                    {
                        if (!this._mediaTags.ContainsKey(dbmediatag.Name))
                        {
                            this._mediaTags.Add(dbmediatag.Name, dbmediatag);
                        }
                    }
                }
            }

            List<IDbTag> clientTags = new List<IDbTag>();

            if (pArtifact.ClientCategories != null && pArtifact.ClientCategories.Count > 0)
            {
                foreach (string catName in pArtifact.ClientCategories)
                {
                    IDbTag tag;
                    if (!this._mediaTags.TryGetValue(catName, out tag))
                    {
                        // Missing categories are created as media tags and cached, so later
                        // artifacts reuse them. A null result drops that category.
                        tag = FtmDatabase.DbTagManager.CreateTag(0, catName, false, null, false, NextDbMediaFileMetaData.Table.LinkTableID);
                        if (tag != null)
                            this._mediaTags.Add(catName, tag);
                    }
                    // Repeated category names add the tag only once.
                    if (tag != null && !clientTags.Contains(tag))
                        clientTags.Add(tag);
                }
            }

            List<IDbTag> localTags = new List<IDbTag>();
            if (this._isIncrementalSync)
            {
                // localTags records what is already attached so that the attach loop below doesn't
                // attach it again.
                IList<IDbTag> currentMediaTags = FtmDatabase.DbTagManager.GetTags(dbMediaFile);
                if (currentMediaTags != null && currentMediaTags.Count > 0)
                {
                    foreach (IDbTag curTag in currentMediaTags)
                    {
                        if (!localTags.Contains(curTag))
                        {
                            localTags.Add(curTag);
                        }
                        if (!clientTags.Contains(curTag))
                        {
                            // Tags present locally but absent from the client list are removed, so
                            // remote removals carry over.
                            FtmDatabase.DbTagLinkManager.DetachTag(dbMediaFile, curTag);
                        }
                    }
                }
            }
            if (clientTags.Count > 0)
            {
                foreach (IDbTag clientTag in clientTags)
                {
                    if (!localTags.Contains(clientTag))
                    {
                        FtmDatabase.DbTagLinkManager.AttachTag(dbMediaFile, clientTag);
                    }
                }
            }
        }

        /// <summary>
        /// Creates, updates or deletes local media files from the project artifacts and rebuilds
        /// _mediaAmtFtmLookup, which ProcessMediaReferences relies on. Local deletions not yet
        /// replicated win: such artifacts are skipped entirely.
        /// </summary>
        private void ProcessMedia()
        {
            // A fresh lookup on every run; entries come only from this pass and later reference
            // processing.
            this._mediaAmtFtmLookup = new Dictionary<string, long>();

            if (this._project.Artifacts != null && this._project.Artifacts.Count > 0)
            {
                foreach (Artifact artifact in this._project.Artifacts)
                {
                    // check to see if the artifact has been deleted in the 
                    // FTM Desktop client but not yet replicated back to User DB
                    string sha256AmtId = VeldaniaSyncExportProvider.GetDeletedArtifactHash(artifact.AmtId);
                    if (WasDeletedOnFtm(sha256AmtId))
                    {
                        // Skip deleted artifacts.  
                        // Specifically, Files can now be overwritten via Sync, so we need to prevent errors from
                        // happening when synchronizing back to AboutYou.  Deleted files will be excluded in all the places.
                        continue;
                    }

                    // AmtId must be a GUID string; Guid.Parse throws otherwise, which ends the
                    // whole pass.
                    Guid objectAmtGuid = Guid.Parse(artifact.AmtId);
                    IDbMediaFile dbMediaFile = null;
                    // On an incremental sync an existing mapping is resolved. If the mapped file
                    // no longer exists locally, the artifact is turned into a delete, so it is
                    // neither recreated nor updated.
                    if (_isIncrementalSync)
                    {
                        string artifactFTMID = _syncManager.GetArtifactFtmIdByAmtId(artifact.AmtId);
                        int ftmIdVal;
                        if (artifactFTMID != null && Int32.TryParse(artifactFTMID, out ftmIdVal))
                        {
                            dbMediaFile = this._ftmDatabase.DbMediaFileManager.Get(ftmIdVal);
                            if (dbMediaFile != null)
                            {
                                if (!_mediaAmtFtmLookup.ContainsKey(artifact.AmtId))
                                    _mediaAmtFtmLookup.Add(artifact.AmtId, dbMediaFile.ID);
                            }
                            else
                            {
                                artifact.Operation = OperationType.Delete;
                            }
                        }
                    }

                    // Unchanged artifacts stop here, after their mapping has already been
                    // recorded.
                    if (artifact.Operation == OperationType.None)
                    {
                        continue;
                    }

                    if (artifact.Operation == OperationType.Delete)
                    {
                        // Private files are never removed. A removed file stored in the media
                        // directory is also sent to the recycle bin, and failures there are
                        // ignored.
                        if (dbMediaFile != null && !dbMediaFile.IsPrivate)
                        {
                            this._ftmDatabase.DbMediaFileManager.RemoveObject(dbMediaFile);
                            if (dbMediaFile.IsInMediaDirectory)
                            {
                                try
                                {
                                    ShellUtils.Recycle(dbMediaFile.FileName, true);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // A delete whose file is already gone locally does nothing.
                        continue;
                    }

                    // Reached on a full sync, or on an incremental sync when the artifact has no
                    // usable mapping.
                    bool isNew = false;
                    if (dbMediaFile == null)
                    {
                        long ftmId;
                        if (this._mediaAmtFtmLookup.TryGetValue(artifact.AmtId, out ftmId))
                        {
                            // Due to the nature of how NOT matching works, we may end up creating a new media file for the NOT matched source.  And
                            // since we use the AMT ID of the first occurance to store in the look up, we can end up creating more than just on FTM Source because
                            // we will always lookup by the first AMT ID.  This code insures that only one FTM Source is ever created.  The 
                            // damage is that we have multiple AMT sources in the lookup with an incorrect AMT ID to acutal FTM Source manping - it maps to the first one.
                            // This will happen if the user had an import that created duplicate sources that he wants to associate to one source.
                            continue;
                        }

                        // The new file's ID is known before Save and is registered right away so
                        // that duplicate AmtIds hit the skip above.
                        dbMediaFile = this.FtmDatabase.DbMediaFileManager.CreateMediaFile();
                        isNew = true;
                        this._mediaAmtFtmLookup.Add(artifact.AmtId, dbMediaFile.ID);
                    }

                    // Id and ClientId are set to the local ID so that later export can pair the
                    // two records.
                    artifact.Id = dbMediaFile.ID.ToString();
                    artifact.ClientId = dbMediaFile.ID.ToString();

                    dbMediaFile.Caption = artifact.Name;
                    dbMediaFile.IsPrivate = artifact.IsPrivate;

                    // Runs before Save, so tag changes apply even if later steps fail.
                    ProcessMediaTags(dbMediaFile, artifact);

                    if(artifact.Date != null)
                    {
                        dbMediaFile.FileDate = artifact.Date.Value;
                    }
                    dbMediaFile.Description = artifact.Description;

                    if (artifact.RtfNote != null)
                    {
                        this.ProcessNote(artifact.RtfNote, NoteOwnerType.MediaFile, dbMediaFile.Notes, dbMediaFile);
                    }

                    // Artifacts with metadata but no Location are stored as a locally written HTML
                    // file. Artifacts with a Location are only queued for download, and only when
                    // new.
                    if (!String.IsNullOrEmpty(artifact.Metadata) && String.IsNullOrEmpty(artifact.Location))
                    {
                        try
                        {
                            // A name is chosen only for new files or files without one; otherwise
                            // the existing file is overwritten in place.
                            if (isNew || String.IsNullOrEmpty(dbMediaFile.FileName))
                            {
                                String filename = !String.IsNullOrEmpty(artifact.ClientFileName) ? artifact.ClientFileName : artifact.Name;
                                // The client file name is used as given unless it has invalid
                                // characters; a name taken from Name is always cleaned.
                                if (String.IsNullOrEmpty(artifact.ClientFileName) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                                    filename = Utils.CleanFileName(filename);
                                // Picks the first free name: "Photo.htm", then "Photo (2).htm",
                                // "Photo (3).htm" and so on.
                                int idx = 1;
                                do
                                {
                                    if (idx > 1)
                                        dbMediaFile.FileName = string.Format("{0}\\{1} ({2}).htm", this.FtmDatabase.MediaDirectory, filename, idx);
                                    else
                                        dbMediaFile.FileName = string.Format("{0}\\{1}.htm", this.FtmDatabase.MediaDirectory, filename);
                                    idx = idx + 1;
                                } while (File.Exists(dbMediaFile.FileName));
                            }
                            try
                            {
                                // A failure here is ignored; the write below would then fail and
                                // be swallowed by the outer catch.
                                if (!Directory.Exists(this.FtmDatabase.MediaDirectory))
                                    Directory.CreateDirectory(this.FtmDatabase.MediaDirectory);
                            }
                            catch
                            {
                            }

                            string content = "<metadataxml><content>";
                            string endcontent = "</content></metadataxml>";
                            string line = "<line>";
                            string endline = "</line>";
                            // The wrapper and line tags are removed, then escaped angle brackets
                            // are restored so the stored markup renders as HTML.
                            string metaxml = artifact.Metadata.Replace(content, string.Empty).Replace(endcontent, string.Empty).Replace(line, string.Empty).Replace(endline, string.Empty);
                            if (!string.IsNullOrEmpty(metaxml))
                                metaxml = metaxml.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;nbsp;", "&nbsp");
                            metaxml = string.Format("<html><body>{0}</body></html>", metaxml);
                            // Any error while writing is swallowed; the file name assigned above
                            // stays on the record.
                            File.WriteAllText(dbMediaFile.FileName, metaxml);
                        }
                        catch
                        {
                        }
                    }
                    else if (!String.IsNullOrEmpty(artifact.Location) && isNew)
                    {
                        //We have to download all media items, because 
                        //1) There is no way to know if the file exists on the local disc
                        //2) There is no way to check the size the file has been downloaded
                        //We assume that if media items exists on the disc, it is correct file
                        //In order to download medis items we use AddMediaFileToDownload
                        String filename = !string.IsNullOrEmpty(artifact.ClientFileName) ? artifact.ClientFileName : artifact.Name;
                        // Cleaning is requested only when the name came from Name rather than
                        // ClientFileName.
                        bool doCleanFilename = string.IsNullOrEmpty(artifact.ClientFileName);
                        // Size is compared as a string, so only the exact text "0" sets this flag.
                        bool getFileNameOnly = (artifact.Size == "0");
                        Endpoint endpoint = new Endpoint(artifact.Location, "GET", string.Empty);
                        // FExt is preferred over SubType as the extension. The file name returned
                        // by AddMediaFileToDownload becomes the record's FileName before anything
                        // is downloaded.
                        dbMediaFile.FileName = this.AddMediaFileToDownload(filename, doCleanFilename, !String.IsNullOrEmpty(artifact.FExt) ? artifact.FExt : artifact.SubType, artifact.Location, objectAmtGuid, dbMediaFile.ID, endpoint, getFileNameOnly);
                    }
                    dbMediaFile.Save();
                    // Every saved media file is also recorded in the general object lookup.
                    this._objAmtToFtmLookup.Add(artifact.AmtId, dbMediaFile.ID);
                }
            }
        }
        /// <summary>
        /// Registers one download in _mediaToDownload and returns a local file name that is unique
        /// among queued downloads and files already in the media directory. An empty name becomes
        /// "Media Item".
        /// </summary>
        private String AddMediaFileToDownload(String name, bool doCleanFileName, String ext, String url, Guid objGuid, int dbMediaFileId, Endpoint endpoint = null, bool getFileNameOnly = false)
        {
            String defaultMediaFileName = "Media Item";

            if (string.IsNullOrEmpty(name))
                name = defaultMediaFileName;
            char[] invalidFilenameChars = System.IO.Path.GetInvalidFileNameChars();
            bool hasInvalidChars = invalidFilenameChars.Any(name.Contains);
            bool isValidFileName = Utils.IsFileNameValid(name) && !hasInvalidChars;
            // Names are cleaned only when invalid and either cleaning was asked for or they hold
            // invalid file-name characters.
            if (!isValidFileName && (doCleanFileName || hasInvalidChars))
                name = Utils.CleanFileName(name);
            // Without a given extension the URL is examined; a leading dot is removed, so ".jpg"
            // becomes "jpg".
            if (String.IsNullOrEmpty(ext))
                ext = GetExtension(url);
            if (!String.IsNullOrEmpty(ext) && ext.IndexOf('.') == 0)
                ext = ext.Substring(1);

            MediaDownloadInfo mediaDownloadInfo = new MediaDownloadInfo();
            mediaDownloadInfo.AmtId = objGuid;
            mediaDownloadInfo.Endpoint = endpoint;
            mediaDownloadInfo.DownloadUrl = url;
            mediaDownloadInfo.FtmMediaId = dbMediaFileId;
            // An empty extension yields a name ending in a bare dot, such as "Photo.".
            mediaDownloadInfo.LocalFilePath = name + String.Format(".") + ext;

            int iFileName = 1;
            bool hasDefaultName = ( name == defaultMediaFileName );
            // The queue check is case-insensitive because keys are lower-cased. For example, if
            // "Photo.jpg" is taken the loop tries "Photo(1).jpg", then "Photo(2).jpg". Default
            // names use the provider-wide counter instead, so their numbers keep rising across
            // calls.
            while (_mediaToDownload.ContainsKey(mediaDownloadInfo.LocalFilePath.ToLower()) ||
                    File.Exists(Path.Combine(this.FtmDatabase.MediaDirectory, mediaDownloadInfo.LocalFilePath)))
            {
                mediaDownloadInfo.LocalFilePath = String.Format("{0}({1}).{2}", name, (hasDefaultName?_defaultNameMediaCounter++:iFileName++), ext);
            }
            _mediaToDownload.Add(mediaDownloadInfo.LocalFilePath.ToLower(), mediaDownloadInfo);

            return mediaDownloadInfo.LocalFilePath;
        }
        /// <summary>
        /// Scans the URL backwards for the last dot, moving the end marker to each '?' or '&amp;'
        /// passed on the way. For "h/pic.jpg?x=1" it returns ".jpg" with the dot included; with no
        /// dot it returns an empty string.
        /// </summary>
        private String GetExtension(String url)
        {
            if (!String.IsNullOrEmpty(url))
            {
                int idx;
                int end = url.Length;
                // Start looking for paramters
                for (idx = url.Length - 1; idx >= 0; idx--)
                {
                    if (url[idx] == '?' || url[idx] == '&')
                        end = idx;
                    else if (url[idx] == '.')
                        break;
                }
                if (idx >= 0)
                    return url.Substring(idx, end - idx);
            }
            return String.Empty;
        }
        #endregion

        #region Instrument details to Customer Experience team
        /// <summary>
        /// Instrument details to Customer Experience team
        /// Outputs number of People, Facts, Citations, etc.
        /// </summary>
        private void DoInstrumentDetails()
        {
            // Reporting is only for full syncs with instrumentation switched on.
            if (!Utils.InstrumentationTracer.InstrumentationOn || _project == null || _isIncrementalSync)
            {
                return;
            }

            try
            {
                // Cached project statistics are used when present; otherwise they are calculated
                // from the project.
                FTM.Sync.Data.Statistics stats = _project.Statistics;
                if (stats == null)
                {
                    stats = FTM.Sync.Data.Statistics.CalculateStatistics(_project);
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("People", stats.People.ToString());
                parameters.Add("Facts", stats.Facts.ToString());
                parameters.Add("Citations", stats.Citations.ToString());
                parameters.Add("Relationships", stats.Relationships.ToString());
                parameters.Add("Notes", stats.Notes.ToString());
                parameters.Add("Sources", stats.Sources.ToString());
                parameters.Add("Repositories", stats.Repositories.ToString());
                parameters.Add("Media", stats.Artifacts.ToString());

                // Add previous tree bulk down attempt and bulk down failure counts
                int prevBulkDownAttemptCount = 0;
                int prevBulkDownSuccessCount = 0;
                using (TreeStatistics treeStats = new TreeStatistics())
                {
                    long treeId = 0;
                    // The counts stay 0 when AmtId isn't a 64-bit integer or the tree has no
                    // stored record. TreeStatistics is disposed after the lookup.
                    if (Int64.TryParse(_project.AmtId, out treeId))
                    {
                        TreeStats projInfo = treeStats.FindProject(treeId, true);
                        if (projInfo != null)
                        {
                            prevBulkDownAttemptCount = projInfo.BulkAttemptCount;
                            prevBulkDownSuccessCount = projInfo.BulkSuccessCount;
                        }
                    }
                }
                parameters.Add("PreviousBulkAttempts", prevBulkDownAttemptCount.ToString());
                parameters.Add("PreviousBulkSuccesses", prevBulkDownSuccessCount.ToString());

                // Any exception in this block is swallowed so that reporting can never interrupt
                // an import.
                Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 9, "Sync.BulkDownDetails", parameters);
            }
            catch
            {
                // Do nothing...
            }
        }
        #endregion
    }
}
