/*
 * Imports GEDCOM sources in two forms: level-0 source records become master sources (Process), and
 * SOUR lines under a fact become citations linked to that fact (ProcessCitation). State is shared
 * through provider maps. _sourceXRefs ties xrefs to master sources, _sourceCitations ties bare
 * xref references to one reusable citation, and _sourceCitationHash ties a content hash to a
 * citation so that identical citations reuse it. ProcessLine receives every sub-line from the
 * inherited walk and writes to the citation when one is set, otherwise to the master source; a few
 * tags always go to the master source or to the link. Static fields cache the links created for
 * the current owning object.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.AccessControl;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers.Extended;
using FTM.Shared;
using SharedFTMSecure;

namespace FTM.Import
{
    // ----------------------------------------------------------------------
    internal class GedcomSource : GedcomRecord
    {
        #region Class fields
        /// <summary>
        /// The master source being filled; GetMasterSourceID sets it as a side effect.
        /// </summary>
        public IDbMasterSource masterSource;
        /// <summary>
        /// The citation being built or reused; while it is null, note, text and media lines go to
        /// the master source instead.
        /// </summary>
        public IDbSource source;
        /// <summary>
        /// The link between the citation and the fact; CreateSourceLink writes it, and it receives
        /// the _JUST and QUAY values.
        /// </summary>
        public IDbSourceLink sourceLink;

        /// <summary>
        /// set to true if we decide that we don't need to create a new citation
        /// </summary>
        private bool isDuplicate;

        /// <summary>
        /// true if line with reference (e.g. 1 SOUR @S254@)
        /// false if record (e.g. 1 SOUR My Genealogy Org)
        /// </summary>
        private bool isCitationRef;
        #endregion
        #region Local fields
        /// <summary>
        /// The owner of the fact whose links are cached, shared by all instances; when a citation
        /// arrives for a different owner, the link cache is emptied.
        /// </summary>
        internal static IDbDataObject _lastObject = null;
        /// <summary>
        /// Keyed by "citationID|factID", so a citation is linked to a given fact only once while
        /// the same owner is being imported.
        /// </summary>
        internal static Dictionary<string, IDbSourceLink> _linkedSources = new Dictionary<string, IDbSourceLink>(10);
        /// <summary>
        /// Comment text gathered during the walk (custom tags, quality, medium); Process puts it in
        /// front of the master source's existing comments.
        /// </summary>
        private StringBuilder masterComments = new StringBuilder();
        #endregion

        #region	Destructor
        // ----------------------------------------------------------------------
        ~GedcomSource()
        {
            masterSource = null;
            source = null;
            sourceLink = null;
            masterComments = null;
        }
        #endregion

        /// <summary>
        /// Builds the link cache key; citation 12 on fact 345 gives "12|345".
        /// </summary>
        private string GetLinkSourcesKey(long sourceId, long factId)
        {
            return string.Format("{0}|{1}", sourceId, factId);
        }

        // ------------------------------------------------------------------
        public void Process(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbObject)
        {
            // first line must be source
            if (!line.IsSource)
            {
                provider.OnCriticalError();
            }

            // is this a xref
            if (!line.IsXRef && !line.HasXRef)
            {
                // not a valid xref so exit
                provider.LogError(line.LineNum, GedcomErrCode.SourceNoXRef);
                return;
            }

            // Gets the ID of a new or already created master source for this xref, or -1 for a
            // void pointer or a failed creation.
            MasterSourceID sourceId = GetMasterSourceID(line, provider);

            // duplicate
            if (sourceId > 0)
            {
                // level-0 event
                if (line.Level == 0)
                {
                    // Reloaded by ID after GetMasterSourceID; source is still null in a new
                    // instance, so every sub-line routes to the master source.
                    masterSource = provider.FtmDatabase.DbMasterSourceManager.Get(sourceId);

                    // NOTE and TEXT lines write straight into masterSource.Comments during this
                    // call, while custom tags and quality go into masterComments.
                    ProcessLines(line, provider);

                    // The gathered text goes first and the earlier comments follow after a blank
                    // line: gathered "A" and existing "B" give "A", an empty line, then "B", each
                    // ending in a line break.
                    if (masterComments.Length > 0)
                    {
                        if (!string.IsNullOrEmpty(masterSource.Comments))
                        {
                            masterComments.AppendLine();
                            masterComments.AppendLine(masterSource.Comments);
                        }
                        masterSource.Comments = masterComments.ToString();
                    }

                    // Saved even when nothing was gathered, so the attributes set during the walk
                    // are stored.
                    provider.FtmDatabase.DbMasterSourceManager.SaveObject(masterSource);
                }
            }
        }

        // ------------------------------------------------------------------
        public void ProcessCitation(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbObject)
        {
            // first line must be source
            if (!line.IsSource)
            {
                provider.OnCriticalError();
            }

            // check for source reference i.e. 1 SOURCE @S76@
            if (line.HasXRef && line.NumLines == 0)
            {
                // A reference with no sub-lines carries nothing specific to the citation, so all
                // such references to one xref share a single citation through ProcessSource.
                ProcessSource(line, provider, dbObject);
                return;
            }
            else
            {
                // check for source that is import notification i.e.
                // 0 @S1@ SOUR Source imported from Fenbera.com on 2012-01-05 15:26:34 UTC
                // 1 TITL Source imported from Fenbera.com on 2012-01-05 15:26:34 UTC
                // 1 AUTH Fenbera.com
                // 1 PUBL http://fenbera.com
                // 1 DATA
                // 2 TEXT Source imported from Fenbera.com on 2012-01-05 15:26:34 UTC
                if ((provider.ImportSource == ImportSource.FenberaGedcom))
                {
                    // A referenced record whose only sub-line is DATA, with text containing
                    // GlobalStrings.DateOfImport, is treated like a bare reference.
                    if (line.HasXRef && line.NumLines == 1 && line.Lines[0].Tag == "DATA")
                    {
                        GedcomSourceData gsd = new GedcomSourceData(line.Lines[0], provider);
                        if (gsd.Text != null && gsd.Text.IndexOf(GlobalStrings.DateOfImport) > -1)
                        {
                            ProcessSource(line, provider, dbObject);
                            return;
                        }
                    }
                    else if (!line.HasXRef && line.NumLines == 0)
                    {
                        // An inline citation holding only that import text or a single "." is
                        // dropped without creating anything.
                        if (line.Text.IndexOf(GlobalStrings.DateOfImport) > -1 || line.Text.Trim() == ".")
                        {
                            return;
                        }
                    }
                }
                else if (provider.ImportSource == ImportSource.FenberaDotComTrees)
                {
                    // For the other listed import source, an inline citation whose only sub-line
                    // is a NOTE becomes a note on the fact, and no citation is made.
                    if (!line.HasXRef && line.NumLines == 1 && line.Lines[0].Tag == "NOTE")
                    {
                        IDbFact fact = dbObject as IDbFact;
                        if (fact != null)
                        {
                            provider.ImportNote(line.Lines[0], fact, null);
                            return;
                        }
                    }

                }
            }

            // Identical citation content yields the same hash, so later occurrences reuse the
            // stored citation instead of creating another.
            string hash = DuplicateSourceHash(line, provider);
            SourceID dupId;

            // is this citation a duplicate
            if (!provider._sourceCitationHash.TryGetValue(hash, out dupId))
            {
                // create a new Citation
                CreateSource(line, provider, dbObject);
                // create corresponding link
                CreateSourceLink(provider, dbObject, true);

                // master source id
                if (!string.IsNullOrEmpty(line.XRef))
                {
                    // Resolving the master source also loads it into masterSource, so the TITL,
                    // AUTH and similar sub-lines below update it.
                    GetMasterSourceID(line, provider);
                }
                else
                {
                    // No master source, just a citation - keep at least the page number
                    source.PageNumber = line.Text;
                }

                // masterSource is null here unless it was just resolved from the xref.
                if (masterSource != null)
                {
                    source.MasterSourceID = (int)masterSource.ID;
                }
            }
            else
            {
                // This flag makes ProcessLine skip NOTE, PAGE and DATA, so the reused citation's
                // content is not rewritten; other tags still apply.
                isDuplicate = true;

                // update the existing citation
                source = provider.FtmDatabase.DbCitationManager.Get(dupId);
                // The reused citation still gets a link to this fact, unless the cache already
                // holds one for the same owner.
                CreateSourceLink(provider, dbObject, true);
            }

            if (line.HasXRef)
            {
                // Marks that TEXT lines must not create a citation note.
                isCitationRef = true;
            }

            // now process rest of lines in this record
            ProcessLines(line, provider);

            // save
            provider.FtmDatabase.DbCitationManager.SaveObject(source);
            // Citation and link are saved after the walk, so the values taken from sub-lines are
            // stored.
            provider.FtmDatabase.DbCitationLinkManager.SaveObject(sourceLink);

            // The hash is recorded only after saving, so every entry in the map points to a
            // citation that has an ID.
            provider._sourceCitationHash[hash] = dupId = (SourceID)source.ID;
        }

        // ------------------------------------------------------------------
        private void ProcessSource(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbObject)
        {
            // no citation
            if (line.HasVoidXRef)
            {
                return;
            }

            // Bare references share one citation per xref: the first one creates and saves it, and
            // later ones only add a link for their own fact.
            SourceID sourceId;

            // if we already created one return it
            if (!provider._sourceCitations.TryGetValue(line.XRef, out sourceId))
            {
                // create new
                CreateSource(line, provider, dbObject);
                // create corresponding link
                CreateSourceLink(provider, dbObject, true);

                // Source might be null for CitationLink that has no Text, only some sub GEDCOM 7 items, e.g. DATE.
                // In this case, the citation link is already saved in the CreateSourceLink, so we can just quit this function.
                if (source != null)
                {
                    provider.FtmDatabase.DbCitationLinkManager.SaveObject(sourceLink);

                    // The master source is looked up with the same xref, so the citation points to
                    // the master source of the referenced record, which is created now if that
                    // record has not been read yet.
                    source.MasterSourceID = (int)GetMasterSourceID(line, provider);

                    provider.FtmDatabase.DbCitationManager.SaveObject(source);

                    // The xref is cached only when a citation exists, so a failed creation is
                    // retried on the next reference.
                    provider._sourceCitations[line.XRef] = sourceId = (SourceID)source.ID;
                }
            }
            else
            {
                source = provider.FtmDatabase.DbCitationManager.Get(sourceId);
                // create corresponding link
                CreateSourceLink(provider, dbObject, true);

                // sourceLink stays null when the owner is not a fact, and then nothing is saved.
                if (sourceLink != null)
                {
                    provider.FtmDatabase.DbCitationLinkManager.SaveObject(sourceLink);
                }
            }
        }

        // ------------------------------------------------------------------
        private MasterSourceID GetMasterSourceID(GedcomLine line, GedcomImportProvider provider)
        {
            // no citation
            if (line.HasVoidXRef)
            {
                // -1 marks "no master source"; callers test for a positive ID.
                return (MasterSourceID)(-1);
            }

            MasterSourceID sourceId;
            // if we didn't create one already create it
            if (!provider._sourceXRefs.TryGetValue(line.XRef, out sourceId))
            {
                // create new
                masterSource = provider.FtmDatabase.DbMasterSourceManager.CreateMasterSource();
                if (masterSource != null)
                {
                    // The xref is cached only after a successful creation; a failed one returns
                    // -1, and a later call tries again.
                    provider._sourceXRefs[line.XRef] = sourceId = (MasterSourceID)masterSource.ID;
                }
                else
                {
                    sourceId = (MasterSourceID)(-1);
                }
            }
            else
            {
                // A known xref reloads the master source into masterSource, replacing any object
                // held before.
                masterSource = provider.FtmDatabase.DbMasterSourceManager.Get(sourceId);
            }

            return sourceId;
        }

        // ------------------------------------------------------------------
        private void CreateSource(GedcomLine line, GedcomImportProvider provider, IDbDataObject dbObject)
        {
            if (dbObject != null)
            {
                source = provider.FtmDatabase.DbCitationManager.CreateSource();
            }
            else
            {
                // A citation without an owning object is refused with an ArgumentException.
                throw new ArgumentException("Invalid DbObject");
            }
        }

        // ------------------------------------------------------------------
        private void CreateSourceLink(GedcomImportProvider provider, IDbDataObject dbObject, bool? isSource)
        {
            if (source == null)
            {
                return;
            }

            // Only facts receive links; for any other object sourceLink keeps its previous value.
            IDbFact fact = dbObject as IDbFact;
            if (fact != null)
            {
                // Links are grouped by the object that owns the fact, or by the fact itself when
                // it has no owner.
                IDbDataObject owner = fact.LinkedDataObject ?? fact;
                // The cache is cleared whenever the owner changes, so it only prevents double
                // links while one owner's facts are processed in a row.
                if (_lastObject == null || _lastObject != owner)
                {
                    _lastObject = owner;
                    _linkedSources.Clear();
                }
                string sourceFactKey = GetLinkSourcesKey(source.ID, fact.ID);

                // A failed lookup sets sourceLink to null, so the link is always obtained fresh
                // below.
                if (!_linkedSources.TryGetValue(sourceFactKey, out sourceLink))
                {
                    IDbFact tfact = (IDbFact)dbObject;
                    var uniqueManager = provider.FtmDatabase.DbCitationLinkManager as IExtendedDbCitationLinkManager;
                    // When the manager supports it, AddUniqSource creates or finds the link and
                    // returns it through the ref parameter; otherwise the citation is added to the
                    // fact and the link is fetched back.
                    if (uniqueManager != null)
                    {
                        uniqueManager.AddUniqSource(tfact, source, ref sourceLink, isSource);
                    }
                    else
                    {
                        tfact.AddSource(source);
                        sourceLink = provider.FtmDatabase.DbCitationLinkManager.GetSourceLink(source, tfact);
                    }

                    _linkedSources.Add(sourceFactKey, sourceLink);
                }
            }
        }

        // ----------------------------------------------------------------------
        internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
        {
            string tag = line.Tag;
            switch (tag)
            {
                case "SNOTE":
                case "NOTE":
                    // SNOTE counts as a note only for GEDCOM 7; before that it is handled as a
                    // custom tag.
                    if (tag == "SNOTE" && !provider.IsGedcom7xx)
                    {
                        return ProcessCustomLine(line);
                    }
                    // Reused citations keep their existing notes.
                    if (isDuplicate)
                    {
                        break;
                    }
                    if (source != null)
                    {
                        // For Fenbera GEDCOM, the note becomes the footnote, with the comment
                        // turned off, instead of a separate note.
                        if (provider.ImportSource == ImportSource.FenberaGedcom)
                        {
                            source.IncludeComment = false;
                            if (line.HasXRef && provider._noteTexts.ContainsKey(line.XRef))
                            {
                                source.Footnote = provider._noteTexts[line.XRef];
                            }
                            else
                            {
                                source.Footnote = line.Text;
                            }
                        }
                        else
                        {
                            provider.ImportNote(line, source, null);
                        }
                    }
                    else if (masterSource != null)
                    {
                        // Without a citation, the note is appended to the master source comments
                        // with a line break before it; inline text has each "\r" widened to
                        // "\r\n".
                        string comment = string.Empty;
                        if (!string.IsNullOrEmpty(masterSource.Comments))
                        {
                            comment = masterSource.Comments + "\r\n";
                        }

                        if (line.HasXRef && provider._noteTexts.ContainsKey(line.XRef))
                        {
                            comment += provider._noteTexts[line.XRef];
                        }
                        else
                        {
                            comment += line.Text.Replace("\r", "\r\n");
                        }

                        masterSource.Comments = comment;
                    }
                    break;

                case "_APID":
                    if (source != null)
                    {
                        source.PID = line.Text;
                    }
                    else if (masterSource != null)
                    {
                        // A master source keeps only the text before the first colon, so
                        // "abc:def:1" becomes "abc".
                        masterSource.PID = line.Text.Split(':')[0];
                    }
                    break;

                case "ABBREVIATION":
                case "ABBR":
                case "_ABBR":
                    if (source != null)
                    {
                        source.Abbreviated = line.Text;
                    }
                    break;

                case "_JUST":
                    if (sourceLink != null)
                    {
                        sourceLink.Justification = line.Text;
                    }
                    break;

                case "_FOOT":
                    if (source != null)
                    {
                        source.Footnote = line.Text;
                        source.IncludeComment = false;
                    }
                    break;

                case "AUTHOR":
                case "AUTH":
                    // AUTH, TITL, PUBL and CALN only ever reach the master source; when none is
                    // loaded, they are dropped.
                    if (masterSource != null)
                    {
                        masterSource.Author = line.Text;
                    }
                    break;

                case "TITLE":
                case "TITL":
                    if (masterSource != null)
                    {
                        masterSource.Title = line.Text;
                    }
                    break;

                case "PUBLICATION":
                case "PUBL":
                    if (masterSource != null)
                    {
                        masterSource.PublisherName = line.Text;
                    }
                    break;

                case "REPOSITORY":
                case "REPO":
                    if (masterSource != null)
                    {
                        // The REPO line is resolved separately. Its repository ID, call number and
                        // note (the note for Fenbera GEDCOM only) are copied onto the master
                        // source. Its media type goes into the collected comments.
                        GedcomRepository repository = new GedcomRepository();
                        // The repository resolves its own keys and writes its own name, address
                        // and phone; only the values read below are copied.
                        repository.ProcessCitation(line, provider);

                        if ((repository != null) && (repository.Repository != null))
                        {
                            masterSource.RepositoryID = repository.Repository.ID;
                        }
                        if (!string.IsNullOrEmpty(repository.Note) && provider.ImportSource == ImportSource.FenberaGedcom)
                        {
                            masterSource.PublisherLocation = repository.Note;
                        }
                        if (!string.IsNullOrEmpty(repository.CallNumber))
                        {
                            masterSource.CallNumber = repository.CallNumber;
                        }
                        if (!string.IsNullOrEmpty(repository.MediaType))
                        {
                            masterComments.AppendLine(String.Format(GlobalStrings.SourceMedium, repository.MediaType));
                        }
                    }
                    break;

                case "CALL_NUMBER":
                case "CALN":
                    if (masterSource != null)
                    {
                        masterSource.CallNumber = line.Text;
                    }
                    break;

                case "PAGE":
                    if (!isDuplicate)
                    {
                        if (source != null)
                        {
                            // normalize line feed characters
                            string temp = line.Text.Replace("\r\n", "\r");
                            // Line breaks are unified in two steps: "a\r\nb\rc" becomes "a\rb\rc"
                            // and then "a\r\nb\r\nc".
                            source.PageNumber = temp.Replace("\r", "\r\n");
                        }
                    }
                    break;

                case "DATA":
                    if (!isDuplicate)
                    {
                        // parse data
                        GedcomSourceData gsd = new GedcomSourceData(line, provider);
                        // The DATA text goes through the same normalization into the citation
                        // comment; an empty TEXT leaves the comment as it was.
                        if (source != null && (!string.IsNullOrEmpty(gsd.Text)))
                        {
                            // normalize line feed characters
                            string temp = gsd.Text.Replace("\r\n", "\r");
                            source.Comment = temp.Replace("\r", "\r\n");
                        }
                    }
                    break;

                case "EVENT":
                case "EVEN":
                    break;

                case "TEXT":
                    if (source != null)
                    {
                        // if the source is used by a citation or we already have a note we are done
                        if (!isCitationRef && source?.Notes?.Count == 0)
                        {
                            // create a new
                            var note = source.CreateNote();
                            note.Text = line.Text;
                            note.Save();
                        }
                    }
                    else if (masterSource != null)
                    {
                        // Appended with a leading line break, even when the comments were empty.
                        masterSource.Comments += "\r\n" + line.Text;
                    }
                    break;

                case "OBJECT":
                case "OBJE":
                    if (source != null)
                    {
                        // Media attaches to the citation when there is one, otherwise to the
                        // master source.
                        provider.ImportMediaObject(line, source);
                    }
                    else if (masterSource != null)
                    {
                        provider.ImportMediaObject(line, masterSource);
                    }
                    break;

                case "_LINK":
                    {
                        if (source != null)
                        {
                            // Only the first web link is kept; a later non-blank _LINK is ignored
                            // once the citation has one.
                            if (source.WebLinks != null
                                && source.WebLinks.Count > 0)
                            {
                                break;
                            }

                            if (string.IsNullOrEmpty(line.Text.Trim()))
                            {
                                break;
                            }
                            IDbWebLink link = source.CreateWebLink();
                            link.Url = line.Text;
                            link.Save();
                        }
                    }
                    break;

                case "QUALITY_OF_DATA":
                case "QUAY":
                    if (sourceLink != null)
                    {
                        try
                        {
                            // A value that is not an integer, such as "high", is logged as invalid
                            // data and stored as 0 stars.
                            sourceLink.Stars = Convert.ToInt32(line.Text);
                        }
                        catch (Exception)
                        {
                            provider.LogError(line.LineNum, GedcomErrCode.InvalidData);
                            sourceLink.Stars = 0;
                        }
                    }
                    else if (masterSource != null)
                    {
                        if (!string.IsNullOrEmpty(line.Text))
                        {
                            // Without a link, the quality becomes a line of the master source
                            // comments, formatted through GlobalStrings.SourceQuality.
                            masterComments.AppendLine(String.Format(GlobalStrings.SourceQuality, line.Text));
                        }
                    }
                    break;

                case "CHAN":
                case "REFN":
                case "REFERENCE":
                case "REC_ID_NUMBER":
                case "RIN":
                case "CHANGE":
                    // Bookkeeping tags are accepted and dropped.
                    break;

                default:
                    // Any other tag is kept as text on the master source when one is loaded.
                    return ProcessCustomLine(line);
            }
            return true;
        }

        // --------------------------------------------------------------------
        private bool ProcessCustomLine(GedcomLine line)
        {
            // In GEDCOM 7 custom metadata can be on every level, so we put all sub-lines of
            // a source in a master source note.
            if (masterSource != null)
            {
                // Stored as "TAG: text", for example "_XYZ: value"; without a master source, false
                // leaves the line unhandled.
                masterComments.AppendLine(line.Tag + ": " + line.Text);
                return true;
            }
            return false;
        }

        // --------------------------------------------------------------------
        private string DuplicateSourceHash(GedcomLine first, GedcomImportProvider provider)
        {
            // Builds the duplicate key from the xref and the sub-line values that make a citation
            // distinct.
            string page = string.Empty;
            string data = string.Empty;
            string note = string.Empty;
            string apid = string.Empty;
            string link = string.Empty;
            string media = string.Empty;
            string text = string.Empty;

            if (first.Lines != null && first.Lines.Count > 0)
            {
                foreach (GedcomLine line in first.Lines)
                {
                    // For a repeated tag the last line wins, except NOTE, whose texts are joined
                    // with a blank line.
                    switch (line.Tag)
                    {
                        case "_APID":
                            apid = line.Text.Trim();
                            break;
                        case "PAGE":
                            page = line.Text.Trim();
                            break;
                        case "DATA":
                            GedcomSourceData ggData = new GedcomSourceData(line, provider);
                            data = ggData.Text;
                            break;
                        case "_LINK":
                            link = line.Text.Trim();
                            break;
                        case "NOTE":
                            if (string.IsNullOrEmpty(note))
                            {
                                note = line.Text.Trim();
                            }
                            else
                            {
                                note += "\n" + "\n" + line.Text.Trim();
                            }
                            break;
                        case "OBJE":
                            media = line.Text.Trim();
                            break;
                        case "TEXT":
                            text = line.Text.Trim();
                            break;
                    }
                }
            }
            else
            {
                // An inline citation with no sub-lines is keyed by its own trimmed text, such as
                // "Parish book"; a missing xref adds nothing.
                data = first.Text.Trim();
            }

            // The values are joined without separators and hashed with MD5; xref "@S5@" with PAGE
            // "p. 12" hashes "@S5@p. 12".
            return HashUtil.GetHash(first.XRef + page + data + note + apid + link + media + text, HashUtil.HashType.MD5);
        }
    }
}
