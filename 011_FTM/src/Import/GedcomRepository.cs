/*
 * Turns GEDCOM repository data into database repository records, either from a level-0 REPO record
 * (Process) or from a REPO line inside a source citation (ProcessCitation). Both paths go through
 * GetRepositoryID. It looks a key up in the provider's shared _repoXRefs map, creates a repository
 * when the key is new, and leaves the record in _repository. The inherited line walk then hands
 * each sub-line to ProcessLine, which writes onto that record or into the call number, media type
 * and note fields. A citation can therefore create a repository that a later level-0 record with
 * the same xref fills in.
 */
using System;
using FTM.Data.DB;

namespace FTM.Import
{
    // ----------------------------------------------------------------------
    internal class GedcomRepository : GedcomRecord
    {
        #region Fields
        /// <summary>
        /// Set only by Process, from the xref of the record line.
        /// </summary>
        public string _xref;
        /// <summary>
        /// The record every sub-line writes to; it stays null while no key has resolved to a
        /// repository, and ProcessLine still keeps the call number, media type and note in that
        /// case.
        /// </summary>
        public IDbRepository _repository;
        private string _callNumber;
        private string _mediaType;
        private string _note;
        #endregion
        #region Properties
        public String CallNumber
        {
            get { return _callNumber; }
        }
        public String MediaType
        {
            get { return _mediaType; }
        }
        public String Note
        {
            get { return _note; }
        }
        public IDbRepository Repository
        {
            get { return _repository; }
        }
        #endregion
        #region	Methods
        // ----------------------------------------------------------------------
        public void Process(GedcomLine line, GedcomImportProvider provider)
        {
            // first line must be repository
            if (!line.IsRepo)
            {
                provider.OnCriticalError();
            }

            // is this a xref
            if (!line.IsXRef && !line.HasXRef)
            {
                //Not a valid xref so exit
                provider.LogError(line.LineNum, GedcomErrCode.RepoNoXRef);
                return;
            }

            // A void xref pointer produces no repository at all.
            if (!line.HasVoidXRef)
            {
                // get the xref
                _xref = line.XRef;

                // duplicate
                if (GetRepositoryID(line.XRef, provider) > 0)
                {
                    // level-0 event
                    if (line.Level == 0)
                    {
                        // Sub-lines are applied and saved only for a top-level record; nested REPO
                        // lines reach the database through ProcessCitation instead.
                        ProcessLines(line, provider);

                        // save
                        provider.FtmDatabase.DbRepositoryManager.SaveObject(_repository);
                    }
                }
            }
        }

        // ----------------------------------------------------------------------
        public void ProcessCitation(GedcomLine line, GedcomImportProvider provider)
        {
            // no repository
            if (line.HasVoidXRef)
            {
                return;
            }

            // An empty xref leaves _repository null, which opens the fallbacks below.
            GetRepositoryID(line.XRef, provider);

            // The lines are processed even with no repository, so that the note, call number and
            // media type can still be collected for the caller.
            ProcessLines(line, provider);

            // For Fenbera GEDCOM the note is used by the caller as publisher location instead, so
            // no repository is made from it.
            if (provider.ImportSource != ImportSource.FenberaGedcom)
            {
                // The lowercased note text becomes a key in the same map as the xrefs, so
                // citations naming "City Library" and "city library" share one repository; Name is
                // rewritten each time, so the last spelling seen wins.
                if ((_repository == null) && !string.IsNullOrEmpty(_note))
                {
                    GetRepositoryID(_note.ToLower(), provider);
                    if (_repository != null)
                    {
                        _repository.Name = _note;
                        provider.FtmDatabase.DbRepositoryManager.SaveObject(_repository);
                    }
                }

                // The media type is a second fallback, tried only when the note produced no
                // repository.
                if ((_repository == null) && !string.IsNullOrEmpty(_mediaType))
                {
                    GetRepositoryID(_mediaType.ToLower(), provider);
                    if (_repository != null)
                    {
                        _repository.Name = _mediaType;
                        provider.FtmDatabase.DbRepositoryManager.SaveObject(_repository);
                    }
                }
            }
        }
        #endregion
        #region Private methods
        // ------------------------------------------------------------------
        private RepositoryID GetRepositoryID(string xref, GedcomImportProvider provider)
        {
            // Initializes repositoryId with -1
            RepositoryID repositoryId = (RepositoryID)(-1);

            // if we don't have xref just return
            if (String.IsNullOrEmpty(xref))
            {
                // An empty key leaves _repository untouched and returns -1.
                return repositoryId;
            }

            // already added?
            if (!provider._repoXRefs.TryGetValue(xref, out repositoryId))
            {
                // A new key creates a repository and caches its ID; a known key reloads the stored
                // record. In both cases _repository is replaced, and the callers rely on that side
                // effect more than on the returned ID.
                _repository = provider.FtmDatabase.DbRepositoryManager.CreateRepository();
                if (_repository != null)
                {
                    provider._repoXRefs[xref] = repositoryId = (RepositoryID)_repository.ID;
                }
            }
            else
            {
                _repository = provider.FtmDatabase.DbRepositoryManager.Get(repositoryId);
            }

            return repositoryId;
        }

        // ------------------------------------------------------------------
        internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
        {
            // Returning true marks the tag as handled; unknown tags return false so the base line
            // walk deals with them.
            switch (line.Tag)
            {
                case "NAME":
                    if (_repository != null)
                        _repository.Name = line.Text;
                    break;

                case "EMAIL":
                case "EMAI":
                    if (_repository != null)
                        _repository.Email = line.Text;
                    break;

                case "ADDRESS":
                case "ADDR":
                    // The address is parsed even without a repository, so its sub-lines are
                    // consumed either way.
                    GedcomAddress address = new GedcomAddress(line, provider, null);
                    if (_repository != null)
                        _repository.Address = address.ToString();
                    break;

                case "PHONE":
                case "PHON":
                    // Phone lines accumulate, so "111" followed by "222" gives "111\r\n222".
                    if (_repository != null)
                        _repository.Phone += (!string.IsNullOrEmpty(_repository.Phone) ? "\r\n" : "") + line.Text;
                    break;

                case "NOTE":
                    if (line.HasXRef && line.HasVoidXRef)
                    {
                        break;
                    }

                    // A pointer to a shared note is resolved through the provider's note texts;
                    // otherwise the line's own text is used, and a later NOTE replaces an earlier
                    // one.
                    if (line.HasXRef && provider._noteTexts.ContainsKey(line.XRef))
                    {
                        _note = provider._noteTexts[line.XRef];
                    }
                    else
                    {
                        _note = line.Text;
                    }
                    break;

                case "CALL_NUMBER":
                case "CALN":
                    _callNumber = line.Text;
                    // The media type is taken only when MEDI is the single sub-line of the call
                    // number.
                    if ((line.NumLines == 1) && (line.Lines[0].Tag == "MEDI"))
                    {
                        _mediaType = line.Lines[0].Text;
                    }
                    break;

                // Bookkeeping tags are accepted and dropped, so they are not reported as unknown.
                case "CHAN":
                case "REFN":
                case "REFERENCE":
                case "REC_ID_NUMBER":
                case "RIN":
                case "CHANGE":
                    break;

                default:
                    return false;
            }

            return true;
        }
        #endregion
    }
}
