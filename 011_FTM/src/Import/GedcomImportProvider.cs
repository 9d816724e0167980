/*
 * Reads a GEDCOM file into the family tree database, passing over the same file three times.
 * OpenReader reopens the file for each pass and parses its first record. On the first open it also
 * reads the header, which sets the GEDCOM version and may choose ANSEL or UTF-8 for a reopen.
 * Import then collects submitter data and note texts, imports media, sources, repositories and
 * places, and may swap the day/month date order based on the dates it has seen. Last, it imports
 * the remaining records, skipping line numbers already handled. The cross-reference dictionaries
 * map GEDCOM xrefs to database IDs for the record helper classes and are released when Import
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Drawing;

using FTM.Data;
using FTM.Data.CommandDescription;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.UI.Common.Properties;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
    /// <summary>
    /// Works on one file named at construction. Import relies on InitializeImport having opened the
    /// reader and processed the header, because the passes start from _lastLine and the header
    /// flags.
    /// </summary>
    public class GedcomImportProvider : ImportProvider
    {
        /// <summary>
        /// Replaced each time OpenReader runs, so every pass reads from the start of the file.
        /// </summary>
        private StreamReader _reader;
        /// <summary>
        /// The first open uses the system default encoding. InitializeImport swaps in ANSEL or
        /// UTF-8 when the header asks for it, and later reopens reuse that encoding.
        /// </summary>
        private Encoding _encoding = Encoding.Default;
        /// <summary>
        /// The line each pass loop handles next. Null means the pass has no further records, either
        /// at end of file or after a trailer.
        /// </summary>
        private GedcomLine _lastLine;
        private readonly GedcomHeader _headerRecord = new GedcomHeader();
        /// <summary>
        /// Buffers error messages raised before Import writes the log title. Setting it to null
        /// makes LogError write to the log directly.
        /// </summary>
        private StringCollection _headerErrors = new StringCollection();
        private int bufferSize = 4096;
        public bool ChangeTimeInUTC { get; set; } = true;

        // DB elements **************************
        internal GedcomFactTypes _gedcomFactTypes;
        /// <summary>
        /// The large capacities only pre-size the tables for big files. A capacity has no effect on
        /// which entries are accepted.
        /// </summary>
        internal Dictionary<string, bool> _unionFacts = new Dictionary<string, bool>(250000);
        internal Dictionary<string, MrgID> _mrgXRefs = new Dictionary<string, MrgID>();
        private Dictionary<string, IndID> _indXRefs = new Dictionary<string, IndID>(200000);
        internal Dictionary<string, NoteID> _noteXRefs = new Dictionary<string, NoteID>(20000);
        internal Dictionary<string, FileID> _mediaXRefs = new Dictionary<string, FileID>();
        internal Dictionary<string, MasterSourceID> _sourceXRefs = new Dictionary<string, MasterSourceID>();
        internal Dictionary<string, MasterSourceID> _sourceHash = new Dictionary<string, MasterSourceID>();
        internal Dictionary<string, SourceID> _sourceCitations = new Dictionary<string, SourceID>(50000);
        internal Dictionary<string, SourceID> _sourceCitationHash = new Dictionary<string, SourceID>(50000);
        internal Dictionary<string, RepositoryID> _repoXRefs = new Dictionary<string, RepositoryID>(50000);
        /// <summary>
        /// Keyed and valued by individual IDs. It is filled and read by the record helper classes,
        /// not in this file.
        /// </summary>
        internal Dictionary<IndID, IndID> _unionized = new Dictionary<IndID, IndID>(250000);
        /// <summary>
        /// Filled in the first pass with the text of each level-0 note record, keyed by its xref.
        /// </summary>
        internal Dictionary<String, String> _noteTexts = new Dictionary<string, string>(50000);
        /// <summary>
        /// These are facts for imported individuals that were stub facts and thus removed from facts table on save as not to waste space.
        /// I reinstate them so that we keep track of these facts in db anyway.
        /// </summary>
        private Dictionary<IndID, Dictionary<FactTypeID, IDbFact>> _indStubFacts = new Dictionary<IndID, Dictionary<FactTypeID, IDbFact>>();
        /// <summary>
        /// For GedZ imports
        /// </summary>
        public bool _isGedzImport;

        /// <summary>
        /// Object for storing (and later resuming) ID of person who has crop rectangle for image
        /// </summary>
        internal Dictionary<string, Rectangle> _mediaCropRects = new Dictionary<string, Rectangle>();
        /// <summary>
        /// Together with _lastDbNote, remembers the object that last received an embedded note. A
        /// following embedded note for the same object can then continue that note instead of
        /// starting a new one.
        /// </summary>
        private IDbDataObject _lastDbOjectNote;
        private IDbNote _lastDbNote;

        // *************** PROPERTIES *****************
        public int LineNum => base._numLines;
        public bool AppendSpaceOnConc { get; set; }

        internal Version GedcomVersion
        {
            get { return _gedcomVersion; }
            // Both flags are derived here, so assigning the version is the only way to set them.
            private set
            {
                _gedcomVersion = value;
                // Example: "5.5.1" and "5.5.5" set IsGedcom55x. "5.5" does not, because its Build
                // is -1. CheckGedcomVersion accepts that case by comparing the version text
                // directly.
                IsGedcom55x = _gedcomVersion?.Major == 5 && _gedcomVersion.Minor == 5
                    && (_gedcomVersion.Build == 1 || _gedcomVersion.Build == 5);
                // Any 7.x version sets IsGedcom7xx. A null version clears both flags.
                IsGedcom7xx = _gedcomVersion?.Major == 7;
            }

        }

        internal bool IsGedcom55x { get; private set; }
        internal bool IsGedcom7xx { get; private set; }
        private Version _gedcomVersion;

        // ******************************************

        protected GedcomImportProvider()
            : base()
        {
        }

        /// <summary>
        /// Marks this provider as one that needs pre-processing, which Import carries out as its
        /// first two passes.
        /// </summary>
        public GedcomImportProvider(string filename)
            : base()
        {
            _performsPreProcess = true;
            _fileToImport = filename;
            // Path.GetDirectoryName returns null for a root path, and IndexOf on null would throw
            // here.
            if (Path.GetDirectoryName(filename).IndexOf("FTM_gedz_") > -1)
            {
                _isGedzImport = true;
            }
        }

        // ************************************************

        /// <summary>
        /// Opens a reader for a file that is to be imported.
        /// </summary>
        /// <returns>
        /// The stream to use.
        /// </returns>
        protected virtual StreamReader OpenStreamReader(Encoding enc, int buffsize)
        {
            // The true argument lets the reader detect a byte order mark, which then overrides the
            // encoding passed in.
            return new StreamReader(
                _fileToImport,
                enc,
                true,
                buffsize);
        }

        /// <summary>
        /// Opens the reads a Gedcom Header record.  Sets the import
        /// encoding based on the CHAR field.  
        /// </summary>
        protected bool OpenReader(bool firstOpen)
        {
            // Becomes false only when the header version check fails on the first open. Read
            // errors throw instead.
            bool b_result = true;
            // Any exception closes the reader before it is rethrown, so a failed open leaves no
            // reader behind.
            try
            {
                // A reopen starts line counting again, so line numbers in each pass match the
                // file.
                if (_reader != null)
                {
                    base._numLines = 0;
                    _reader.Close();
                    _reader.Dispose();
                    _reader = null;
                }

                _reader = OpenStreamReader(_encoding, bufferSize);
                string text;

                // read up to the first record.

                while ((text = _reader.ReadLine()) is not null)
                {
                    base._numLines++;
                    if (text.Length > 0)  // trim leading blank lines.
                    {
                        break;
                    }
                }

                // A file with no text line at all is treated as not being a GEDCOM file.
                // OnCriticalError throws, which reaches the catch below.
                if (text == null)
                {
                    this.OnCriticalError();
                }

                // The first record is parsed here. Read gives the line that follows it, which
                // starts the pass loop.
                GedcomLine line = new GedcomLine(this);
                line.Parse(text, this);
                _lastLine = line.Read(this);

                if (firstOpen)
                {
                    // The header is processed only on the first open. Reopens skip it, and the
                    // header's line number is not in parsedLines.
                    _headerRecord.Process(line, this);
                    // The header counts as one record in the summary, once.
                    base._numRecords++;

                    // A version such as "5.5.1" gives Major 5, Minor 5 and Build 1. Text that
                    // Version cannot parse gives no version, as missing text does.
                    this.GedcomVersion = Version.TryParse(_headerRecord.Gedcom?.version, out Version gedcomVersion) ? gedcomVersion : null;

                    // On failure the reader stays open, but the wrong-version message is kept as
                    // the critical error and the caller gets false.
                    if (!this.CheckGedcomVersion(this._headerRecord))
                    {
                        this._critcalError = ImportStrings.GedcomErrorWrongVersion;
                        b_result = false;
                    }
                }
            }
            catch (Exception)
            {
                Close();
                throw;
            }

            return b_result;
        }

        internal virtual bool CheckGedcomVersion(GedcomHeader headerRecord)
        {
            // Passes when the header has a GEDCOM section and any one of the tests holds: version
            // text "5.5", destination "Gedcom55", or a version that set either flag.
            return  headerRecord.Gedcom != null &&
                    (   headerRecord.Gedcom.version == "5.5" ||
                        headerRecord.dst == "Gedcom55" ||
                        this.IsGedcom55x ||
                        this.IsGedcom7xx
                    );
        }


        // ***** Import Methods *****

        protected override bool InitializeImport()
        {
            // Turns off matching imported places against the place authority for the rest of the
            // import.
            DbWrapper.UsePlaceAuthorityForMatchingPlace = false;
            // Reset before reading so the date-order check in Import sees only dates gathered from
            // this file.
            GedcomLine.Dates = new List<string>();

            if (!OpenReader(true))
            {
                return false;
            }

            // The first read used the default encoding. Once the header says ANSEL or UTF-8, the
            // file is reopened with that encoding and _lastLine is cleared so that OpenReader sets
            // it again.
            if (_headerRecord.isAnsel)
            {
                _lastLine = null;
                _encoding = new GedcomParser.AnselEncoding();

                if (!OpenReader(false))
                {
                    return false;
                }
            }
            else if (_headerRecord.isUTF8)
            {
                _lastLine = null;
                _encoding = new UTF8Encoding();

                if (!OpenReader(false))
                {
                    return false;
                }
            }

            // Progress listeners learn the preview only after the encoding is settled and the
            // reader is open.
            NotifyImportInitialized(GetImportPreviewInfo());

            return true;
        }

        /// <summary>
        /// Returns the summary import information that should be used to
        /// preview an import.
        /// </summary>
        /// <returns>
        /// The information that should be used to preview an import.
        /// </returns>
        public override ImportPreviewInfo GetImportPreviewInfo()
        {
            // Maximum is the byte length of the source, so progress is measured against file size.
            ImportPreviewInfo preview = new ImportPreviewInfo
            {
                Title = (ImportMode == ImportMode.Merge) ? ImportStrings.MergeTitle : ImportStrings.GedcomImportTitle,
                Maximum = GetSourceLength()
            };

            // Two labels are added, each a pipe-separated string made of a key, the caption and a
            // trailing 0.
            List<string> labels = new List<string>(5);
            labels.Add("inds||" + ImportStrings.LabelIndividuals + "|0");
            labels.Add("fams||" + ImportStrings.LabelFamilies + "|0");
            preview.Labels = labels.ToArray();

            return preview;
        }

        /// <summary>
        /// Gets the length of the source file.
        /// </summary>
        /// <returns>
        /// The length of the source.
        /// </returns>
        protected virtual int GetSourceLength()
        {
            // The length comes from the stream under the reader, so it needs an open reader.
            return (int)_reader.BaseStream.Length;
        }

        public override ImportSummaryInfo GetImportSummaryInfo()
        {
            // Captures the counters at the moment of the call. Import calls it after refreshing
            // the source count.
            return new ImportSummaryInfo(_fileToImport, DatabaseFilename, LogFilename,
                _numInds, _numFamilies, _numMedia, _numSources, _numRecords, NumErrors,
                ImportTime, ImportTimeSpan);
        }

        /// <summary>
        /// Imports the records from a saved filed (must have already called Open!).
        /// </summary>
        protected override bool Import()
        {
            // The title is written before the buffered header errors are flushed. They are
            // counted with or without a log; clearing _headerErrors makes later LogError calls
            // write directly.
            if (IsLogOpen)  // Log title header
            {
               // The created date is printed in the long date pattern of the current culture, and
               // only when the header had one.
               WriteLog(ImportStrings.GedcomImportTitle);
               WriteLog();
               WriteLog(string.Format(ImportStrings.ImportSummaryFile, _fileToImport));
               WriteLog(string.Format(ImportStrings.ImportSummaryCreatedBy, _headerRecord.CreatedBy));
               if (_headerRecord.created.HasValue)
               {
                   DateTime date = _headerRecord.created.Value;
                   WriteLog(string.Format(ImportStrings.ImportSummaryCreatedOn, date.ToString("D")));
               }
            }
            if (_headerErrors != null)
            {
                foreach (string str in _headerErrors)
                {
                    WriteLogError(str);
                }
                _headerErrors = null;
            }

            // Every database command in the three passes runs under these behavior flags. The
            // using block ends the scope on any exit, including the early returns for cancelling.
            using (new CommandDescriptionBehaviorScope(
                              CommandDescriptionBehavior.NeverTrackInUndo
                            | CommandDescriptionBehavior.AllowNativeQuerying
                            | CommandDescriptionBehavior.AllowNativeValueEscaping
                            | CommandDescriptionBehavior.NormalizeStringParameters
            ))
            {
                _gedcomFactTypes = new GedcomFactTypes(FtmDatabase, this);
                // Holds the line numbers of records already handled, so later passes skip them.
                // Lookups scan the list.
                List<int> parsedLines = new List<int>(50000);
                
                // PreProcess Headers, Submitters

                while (_lastLine is not null && this._lastLine.Tag != "TRLR")
                {
                    GedcomLine lineCur = _lastLine;
                    _lastLine = lineCur.Read(this);
                    bool done = false;

                    // A level-0 SUBM record with an xref gives the submitter info and is marked
                    // done, so later passes skip it.
                    if (lineCur.Level == 0 && lineCur.Text == "SUBM" && lineCur.IsXRef)
                    {
                        GedcomSubmitter submitter = new GedcomSubmitter();
                        submitter.Process(lineCur, this);
                        _submitterInfo = submitter.SubmitterInfo;
                        done = true;
                    }
                    else if (lineCur.Level == 0 && lineCur.IsNote && lineCur.IsXRef)
                    {
                        // A level-0 note record is only stored as text here and not marked done,
                        // so the third pass still imports it. Add throws if the same note xref
                        // appears twice.
                        _noteTexts.Add(lineCur.XRef, lineCur.Text);
                    }
                    else if (lineCur.Text == "TRLR")
                    {
                        _lastLine = null;
                    }

                    if (done)
                    {
                        parsedLines.Add(lineCur.LineNum);
                        _numRecords++;
                    }
                    else if (_lastLine is not null)
                    {
                        // Records left for later passes remember the position of the stream under
                        // the reader. Because of buffering, this need not be the exact byte where
                        // the record starts.
                        lineCur.StreamPosition = (int)_reader.BaseStream.Position;
                    }

                    if (IsCancelling)
                    {
                        return false;
                    }
                    lineCur = null;
                }

                // PreProcess Media, Sources, Repositories
                int unProcessed = 0;
                // Clearing _lastLine lets OpenReader set it to the first record of the fresh read.
                _lastLine = null;
                // The return value is ignored. Only the first open can return false, and reopen
                // errors throw.
                this.OpenReader(false);

                while (_lastLine is not null && this._lastLine.Tag != "TRLR")
                {
                    GedcomLine lineCur = _lastLine;
                    _lastLine = lineCur.Read(this);

                    // Records with a negative line number are skipped in this pass and the next.
                    if (lineCur.LineNum >= 0 && !parsedLines.Contains(lineCur.LineNum))
                    {
                        bool done = false;

                        // Only level-0 records are handled in this pass. Media, sources,
                        // repositories, places and event definitions are imported here so that
                        // individuals and families imported later can refer to them.
                        if (lineCur.Level == 0)
                        {
                            done = true;
                            if (lineCur.IsMedia)
                            {
                                this.ImportMediaObject(lineCur, null);
                            }
                            else if (lineCur.IsSource)
                            {
                                this.DoImportSource(lineCur, null);
                            }
                            else if (lineCur.IsRepo)
                            {
                                this.ImportRepository(lineCur);
                            }
                            else if (lineCur.Tag == "_PLAC")
                            {
                                this.ImportPlace(lineCur);
                            }
                            // event definitions are marked as processed and skipped
                            else if (lineCur.Tag == "_EVENT_DEFN")
                            {
                            }
                            else
                            {
                                // Any other level-0 record stays unprocessed and is counted for
                                // the pre-process report.
                                done = false;
                            }
                        }
                        else if (lineCur.Text == "TRLR")
                        {
                            _lastLine = null;
                        }
                        if (done)
                        {
                            parsedLines.Add(lineCur.LineNum);
                            _numRecords++;
                        }
                        else if (_lastLine is not null)
                        {
                            lineCur.StreamPosition = (int)_reader.BaseStream.Position; 
                            unProcessed++;
                        }

                        if (IsCancelling)
                        {
                            return false;
                        }
                        lineCur = null;
                    }
                }

                // Frees the garbage from the first two passes before the largest pass begins.
                GC.Collect();

                // DateSettings.Default.DateInputFormatDefaultSet means user explicitly select dates input style
                if (!DateSettings.Default.DateInputFormatDefaultSet &&
                    GedcomLine.Dates is not null && GedcomLine.Dates.Count > 0)
                {
                    int dateErrors = 0;
                    DateAuthority dateAuth = new DateAuthority();

                    // Each date gathered while reading is parsed with the current day/month order.
                    // The parses run in parallel on one DateAuthority.
                    System.Threading.Tasks.Parallel.ForEach(GedcomLine.Dates, (date) =>
                    {
                        try
                        {
                            dateAuth.ParseDate(date.Trim());
                        }
                        catch (DateParseException parseException)
                        {
                            // Other error kinds never count. The counter is shared by parallel
                            // workers, hence Interlocked.
                            if (parseException.Error.Reason == DateParseErrorType.InvalidDate)
                            {
                                Interlocked.Increment(ref dateErrors);
                            }
                        }
                    });

                    // if more than 15%
                    if (dateErrors > 0 && 100 * dateErrors / GedcomLine.Dates.Count >= 15)
                    {
                        DateAuthority.DayBeforeMonth = !DateAuthority.DayBeforeMonth;
                    }
                }

                // Reports how many level-0 records were still unhandled after pre-processing.
                NotifyPreProcessCompleted(unProcessed);

                // Import individuals, families, and repositories

                int recordsProcessed = 0;
                // Counts the records this pass handles. It drives the periodic collection below,
                // while recordsProcessed drives progress reports.
                int recordsTotal = 0;
                _lastLine = null;
                // Third read from the start, now with the chosen date order.
                this.OpenReader(false);

                while (_lastLine is not null && _lastLine.Tag != "TRLR")
                {
                    GedcomLine lineCur = _lastLine;
                    _lastLine = lineCur.Read(this);

                    // Skips records done in the first two passes. Every other record is counted
                    // once in _numRecords, including ones later logged as invalid.
                    if ((lineCur.LineNum >= 0) && (!parsedLines.Contains(lineCur.LineNum)))
                    {
                        recordsTotal++;
                        bool done = false;
                        _numRecords++;

                        // Type flags are checked before the tag text. Any other media, source or
                        // repository record is imported here and not through the switch.
                        if (lineCur.IsNote)
                        {
                            this.ImportNote(lineCur, null);
                        }
                        else if (lineCur.IsMedia)
                        {
                            this.ImportMediaObject(lineCur, null);
                        }
                        else if (lineCur.IsSource)
                        {
                            this.DoImportSource(lineCur, null);
                        }
                        else if (lineCur.IsRepo)
                        {
                            this.ImportRepository(lineCur);
                        }
                        else
                        {
                            // Both short and long tag forms are accepted. Submission and submitter
                            // records are only counted, and any unknown tag is logged as an
                            // invalid record.
                            switch (lineCur.Text)
                            {
                                case "TRAILER":
                                case "TRLR":
                                    // A trailer ends the pass even if more lines follow it.
                                    _lastLine = null;
                                    break;
                                case "INDI":
                                case "INDIVIDUAL":
                                    this.ImportInd(lineCur);
                                    NotifyIncrementedIndividuals();
                                    break;
                                case "FAMILY":
                                case "FAM":
                                    this.ImportFamily(lineCur);
                                    NotifyIncrementedFamilies();
                                    break;
                                case "REPO":
                                case "REPOSITORY":
                                    this.ImportRepository(lineCur);
                                    NotifyIncrementedRepositories();
                                    break;
                                case "SUBN":
                                case "SUBMISSION":
                                    NotifyIncrementedSubmissions();
                                    break;
                                case "SUBM":
                                case "SUBMITTER":
                                    NotifyIncrementedSubmitters();
                                    break;
                                default:
                                    LogError(lineCur.LineNum, GedcomErrCode.InvalidRecord, lineCur.Text);
                                    break;
                            }
                        }

                        NotifyRecordsProcessed(++recordsProcessed);

                        // On cancel, the lookup tables are released at once and false is returned.
                        // Nothing already written to the database is undone here.
                        if (IsCancelling)
                        {
                            parsedLines.Clear();
                            parsedLines = null;
                            _indStubFacts = null;
                            _indXRefs = null;
                            _unionFacts = null;
                            _mrgXRefs = null;
                            _noteXRefs = null;
                            _mediaXRefs = null;
                            _sourceXRefs = null;
                            _sourceHash = null;
                            _sourceCitations = null;
                            _sourceCitationHash = null;
                            _repoXRefs = null;
                            _unionized = null;
                            GC.Collect();

                            return false;
                        }
                        lineCur = null;
                        // Forces a collection after every 10000 handled records, for example at
                        // the 10000th and the 20000th, to limit memory on large files.
                        if ((recordsTotal % 10000) == 0)
                        {
                            GC.Collect();
                        }
                    }
                }

                // At the end of import, make sure all the memory of data structures
                // built up during this import are freed, so that graphical memory demands are manageable.

                parsedLines.Clear();
                parsedLines = null;
                _indStubFacts = null;
                _indXRefs = null;
                _unionFacts = null;
                _mrgXRefs = null;
                _noteXRefs = null;
                _mediaXRefs = null;
                _sourceXRefs = null;
                _sourceHash = null;
                _sourceCitations = null;
                _sourceCitationHash = null;
                _repoXRefs = null;
                _unionized = null;

                // Runs after the tables are released. It reads back people that are already saved.
                this.PostProcessProfilePictureCrop();

                GC.Collect();

                if (IsCancelling == false)
                {
                    if (this.FtmDatabase is not null)
                    {
                        // The source count is taken from the database's citation manager when a
                        // database is present.
                        this._numSources = FtmDatabase.DbCitationManager.SourceCount;
                    }

                    NotifyImportCompleted(GetImportSummaryInfo());
                }
            }

            // False whenever the user cancelled, even if the last pass had finished.
            return (IsCancelling == false);
        }

        /// <summary>
        /// Moves a media file from a gedz import into the database media folder and gives back the
        /// new path. In any other case, or after an IOException, it returns false with an empty
        /// name.
        /// </summary>
        internal virtual bool TryPostSaveMediaFile(string originalFileName, bool exists, out string newFileName)
        {
            if (exists && _isGedzImport)
            {
                try
                {
                    // Move this file over to default media dir
                    if (!Directory.Exists(FtmDatabase.MediaDirectory))
                    {
                        Directory.CreateDirectory(FtmDatabase.MediaDirectory);
                    }
                    // Only the file name is kept, so files with the same name from different
                    // folders map to one destination. File.Move throws an IOException if that file
                    // already exists, which ends up returning false.
                    string fixedFileName = Path.Combine(FtmDatabase.MediaDirectory, Path.GetFileName(originalFileName));

                    bool htmlAlreadyMoved = false;

                    // Some programs export HTML files incorrectly, with terminating zero chars
                    if (Path.GetExtension(originalFileName).ToLower() == ".htm")
                    {
                        try
                        {
                            var fileText = File.ReadAllText(originalFileName);
                            if (!string.IsNullOrEmpty(fileText) && fileText.IndexOf("\0") > -1)
                            {
                                fileText = fileText.Replace("\0", string.Empty);
                                File.WriteAllText(fixedFileName, fileText);
                                htmlAlreadyMoved = true;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (!htmlAlreadyMoved)
                    {
                        File.Move(originalFileName, fixedFileName);
                    }

                    newFileName = fixedFileName;
                    return true;

                }
                catch (IOException)
                {
                    // We're still OK, just ignore this error
                }
            }

            newFileName = string.Empty;
            return false;
        }

        /// <summary>
        /// Releases the reader but leaves the line count unchanged.
        /// </summary>
        protected override void Close()
        {
            if (_reader is not null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        public override void Cleanup(bool importComplete)
        {
            Close();

            if (importComplete)
            {
                // Relationships are repaired only after a completed import, and only when a
                // database and its relationship manager exist.
                this.FtmDatabase?.DbRelationshipManager?.FixRelationShips();
            }
        }

        private void PostProcessProfilePictureCrop()
        {
            if (_mediaCropRects is null || _mediaCropRects.Count < 1)
            {
                return;
            }

            // Works on every saved person with a crop and a preferred media file ID above zero,
            // not only the people from this file.
            var indies = FtmDatabase?.DbPersonManager?.EnumerateAllObjects()
                .Where(
                    p => p.PreferredMediaFileCrop is not null
                    && p.PreferredMediaFileId > 0
                )
                .ToList();

            if (indies is null)
            {
                return;
            }

            IDbMediaFile dbMediaFile;
            int imgWidth = 0, imgHeight = 0;

            foreach (var dbInd in indies)
            {
                dbMediaFile = dbInd.PreferredMediaFile;
                // A person is skipped when the image size can't be read or the media entry is not
                // a service container.
                if (ImageUtils.TryGetImageSize(dbMediaFile.FileName, out imgWidth, out imgHeight))
                {
                    if ((DataService as IMediaContainer)?.Media.Get((MediaID)dbMediaFile.ID) is IMediaServiceContainer container)
                    {
                        // The file hash is refreshed first, because the new crop stores the hash
                        // together with the image size.
                        container.GetHashService()?.UpdateFileHash();
                        ICropShape cropRect = dbInd.PreferredMediaFileCrop;
                        // Keeps the stored crop position and size and adds the image's real width
                        // and height and its hash.
                        CropRect crop = new CropRect(
                            cropRect.X, cropRect.Y, cropRect.Width, cropRect.Height,
                            imgWidth, imgHeight, dbMediaFile.FileHash
                        );

                        dbInd.PreferredMediaFileCrop = crop;

                        this.FtmDatabase.DbPersonManager.SaveObject(dbInd);

                        // The thumbnail is rebuilt from the new crop, then the media file is
                        // saved. The person is already saved with the same crop.
                        dbMediaFile.Thumbnail = ImageUtils.CreateThumbnail(dbMediaFile.FileName, crop) as Image;
                        this.FtmDatabase.DbMediaFileManager.SaveObject(dbMediaFile);
                    }
                }
            }
        }


        // ***** Methods to import GEDCOM items as DB items *****

        internal void ImportInd(GedcomLine lines)
        {
            GedcomInd ind = new GedcomInd();
            ind.Process(lines, this);
        }

        internal void ImportPlace(GedcomLine lines)
        {
            GedcomPlace.ProcessPlace(null, lines, this);
        }

        internal bool ImportFactType(GedcomLine lines)
        {
            // Fact type IDs below 1000 are the built-in types, which need no definition and count
            // as handled.
            ImportFactType factType = _gedcomFactTypes.Get(lines.Text);

            // built in fact type
            if ((int)factType._factTypeId < 1000)
            {
                return true;
            }
            // Both usage flags are cleared before one of the parsers fills in the definition.
            factType.IsForInd = false;
            factType.IsForMrg = false;
            // Only definitions from the two named sources are parsed, with the parser picked by
            // major version: below 5 uses the older form, 5 and above the newer one. Any other
            // source returns false and nothing is stored.
            switch (_headerRecord.Source)
            {
                case "PAF":
                case "AncestQuest":
                    if (_headerRecord.MajorVersion < 5)
                    {
                        factType = new GedcomFactType_Paf3(factType, lines, this).factType;
                    }
                    else
                    {
                        factType = new GedcomFactType_Paf5(factType, lines, this).factType;
                    }
                    break;

                default:
                    return false;
            }

            _gedcomFactTypes.Put(factType);
            return true;
        }

        internal void ImportFamily(GedcomLine lines)
        {
            GedcomFamily family = new GedcomFamily();
            family.Process(lines, this);
        }

        /// <summary>
        /// Embedded notes and referenced notes take different paths. Both return the note built by
        /// GedcomNote.
        /// </summary>
        internal IDbNote ImportNote(GedcomLine lines, IDbDataObject DbObject, IDbNote DbNote = null)
        {
            // Any line that is not a note ends the import with an exception.
            if (!lines.IsNote)
            {
                this.OnCriticalError();
            }

            GedcomNote note = new GedcomNote();

            // Embedded note
            if ((lines.HasXRef == false) && (lines.IsXRef == false))
            {
                // A different target object ends the continuation, so the cached note belongs only
                // to the last object. A DbNote passed in then replaces the cached note.
                if (_lastDbOjectNote is null || DbObject != _lastDbOjectNote)
                {
                    _lastDbOjectNote = null;
                    _lastDbNote = null;
                }

                _lastDbNote = DbNote ?? _lastDbNote;

                NotifyIncrementedNotes();
                // The returned note is kept so that the next embedded note for the same object can
                // add to it.
                this._lastDbNote = note.ProcessEmbedded(lines, this, DbObject, _lastDbNote);
                _lastDbOjectNote = DbObject;
            }
            else
            {
                // Notes are counted only as top-level records. Notes processed for an owning
                // object are not counted here.
                if (DbObject is null)
                {
                    NotifyIncrementedNotes();
                }
                note.Process(lines, this, DbObject);
            }

            return note.note;
        }

        internal void ImportMediaObject(GedcomLine lines, IDbDataObject DbObject)
        {
            if (!lines.IsMedia)
            {
                OnCriticalError();
            }

            GedcomObject mediaObject = new GedcomObject();

            // An embedded media object is counted only when ProcessEmbedded reports success.
            if ((lines.HasXRef == false) && (lines.IsXRef == false))
            {
                if (mediaObject.ProcessEmbedded(lines, this, DbObject))
                {
                    NotifyIncrementedMedia();
                }
            }
            else
            {
                // A reference to a media record below level 0 only links it to the object and is
                // never counted.
                if (lines.Level > 0)
                {
                    mediaObject.ProcessLink(lines, this, DbObject);
                    return;
                }

                if (DbObject is null)
                {
                    NotifyIncrementedMedia();
                }
                mediaObject.Process(lines, this, DbObject);
            }
        }

        internal void DoImportSource(GedcomLine lines, IDbDataObject DbObject)
        {
            if (!lines.IsSource)
            {
                this.OnCriticalError();
            }

            GedcomSource source = new GedcomSource();

            // A citation below level 0 is always counted as a source, and a top-level source
            // record is counted only when it has no owning object.
            if (lines.Level > 0)
            {
                NotifyIncrementedSources();
                source.ProcessCitation(lines, this, DbObject);
            }
            else
            {
                if (DbObject is null)
                {
                    NotifyIncrementedSources();
                }
                source.Process(lines, this, DbObject);
            }
            source = null;
        }

        internal void ImportRepository(GedcomLine lines)
        {
            GedcomRepository repo = new GedcomRepository();
            repo.Process(lines, this);
        }

        public string ReadLine()
        {
            // Counts only real lines, so reaching end of file does not raise the line count.
            var str = _reader.ReadLine();

            if (str is not null)
            {
                base._numLines++;
            }
            return str;
        }

        public void OnCriticalError()
        {
            // Throws a plain Exception with the file name. Its callers let it propagate, and
            // OpenReader closes the reader first.
            throw new Exception(FTM.Shared.GlobalStrings.ImportErrorWhileImportingFile + _fileToImport + "\n\n" + FTM.Shared.GlobalStrings.FileIsNotACorrectlyFormattedGedcomFile);
        }

        public void LogError(int lineNum, GedcomErrCode errCode, params object[] args)
        {
            // The message is the line-number prefix with the numeric error code, then the
            // formatted text for that code.
            var message = string.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, ((int)errCode).ToString());
            message += GedcomStrings.FormatErrorString(errCode, args);
            // Errors raised before Import writes the log title are buffered, then written after
            // the title, and the buffer is cleared. From then on they go straight to the log.
            // Files from FenberaDotComTrees log no line errors.
            if (_headerErrors is not null)
            {
                _headerErrors.Add(message);
            }
            else if (this.ImportSource != ImportSource.FenberaDotComTrees)
            {
                WriteLogError(message);
            }
        }

        // for errors parsing date
        public void LogError(int lineNum, string errType, string errMsg)
        {
            // Same buffering and routing as the coded overload, with the error type given as text
            // in the prefix.
            string message = string.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, errType);
            message += errMsg;
            if (_headerErrors is not null)
            {
                _headerErrors.Add(message);
            }
            else if (this.ImportSource != ImportSource.FenberaDotComTrees)
            {
                WriteLogError(message);
            }
        }

        private void WriteLogError(string errStr)
        {
            // The first error written to an open log adds a heading, which is detected by
            // NumErrors still being zero. With no log open, null is passed to the base so the
            // error can be counted without text.
            if (IsLogOpen)
            {
                if (base.NumErrors == 0)
                {
                    WriteLog();
                    WriteLog(ImportStrings.ImportContainsErrors);
                    WriteLog();
                }
                base.WriteLogError(errStr);
            }
            else
            {
                base.WriteLogError(null);
            }
        }

        public void LogError(int lineNum, GedcomErrCode errCode)
        {
            // Casting to object[] passes a null argument array instead of an array holding one
            // null.
            this.LogError(lineNum, errCode, (object[])null);
        }

        private static Boolean IsNullOrEmpty(String s)
        {
            return (s == null || s.Length == 0);
        }

        /// <summary>
        /// Needs at least 36 characters: 32 hex digits for the GUID and 4 more for two check bytes.
        /// Any failure logs InvalidUid at the current line and returns a new random GUID.
        /// </summary>
        internal Guid UidStringToGuid(String s, int lineNum)
        {
            if (s .Length < 36)
            {
                this.LogError(this.LineNum, GedcomErrCode.InvalidUid);
                return Guid.NewGuid();
            }
            
            byte byte0 = 0, byte1 = 0, byte2 = 0;

            for (int i = 0; i < 36;)
            {
                byte b = 0;

                // Each pair of hex characters makes one byte, upper digit first. Upper and lower
                // case letters are both accepted.
                Char c = s[i++];
                if (c >= '0' && c <= '9')
                {
                    b = (byte)((c - '0') << 4);
                }
                else if (c >= 'A' && c <= 'F')
                {
                    b = (byte)((c - 'A' + 10) << 4);
                }
                else if (c >= 'a' && c <= 'f')
                {
                    b = (byte)((c - 'a' + 10) << 4);
                }
                else
                {
                    this.LogError(this.LineNum, GedcomErrCode.InvalidUid);
                    return Guid.NewGuid();
                }

                c = s[i++];
                if (c >= '0' && c <= '9')
                {
                    b += (byte)(c - '0');
                }
                else if (c >= 'A' && c <= 'F')
                {
                    b += (byte)(c - 'A' + 10);
                }
                else if (c >= 'a' && c <= 'f')
                {
                    b += (byte)(c - 'a' + 10);
                }
                else
                {
                    this.LogError(this.LineNum, GedcomErrCode.InvalidUid);
                    return Guid.NewGuid();
                }

                // After the first 32 characters, byte0 is the 8-bit sum of the 16 data bytes and
                // byte1 is the 8-bit sum of the running byte0 values. Example: bytes 01 then 02
                // give byte0 03 and byte1 04. The pair ending at 34 must equal byte0, and the pair
                // ending at 36 must equal byte1.
                if (i == 34)
                {
                    byte2 = b;
                }
                else if (i == 36)
                {
                    if (byte2 != byte0 || b != byte1)
                    {
                        this.LogError(this.LineNum, GedcomErrCode.InvalidUid);
                        return Guid.NewGuid();
                    }
                }
                else
                {
                    byte0 += b;
                    byte1 += byte0;
                }
            }

            // Only the first 32 characters make the GUID. Characters after the 36th are ignored.
            return new Guid(s.Substring(0, 32));
        }

        // ***** STATIC DATABASE METHODS *****

        internal bool TryGetIndividualReference(string xRef, out IndID indRef)
        {
            return _indXRefs.TryGetValue(xRef, out indRef);
        }
        internal IndID AddIndividualReference(string xRef, int id)
        {
            // Assigning through the indexer replaces any ID already held for the same xref, and
            // the call returns the new ID.
            return _indXRefs[xRef] = (IndID)id;
        }
        internal void RegisterIndividualStubFact(IndID id, FactTypeID factType, IDbFact fact)
        {
            Dictionary<FactTypeID, IDbFact> facts;
            // Only the first fact registered for a person and fact type is kept. Later duplicates
            // are ignored.
            if (!_indStubFacts.TryGetValue(id, out facts))
            {
                facts = new Dictionary<FactTypeID, IDbFact>();
                this._indStubFacts.Add(id, facts);
            }
            else if (facts.ContainsKey(factType))
            {
                return;
            }
            facts.Add(factType, fact);
        }
        internal bool IsIndividualStubFactRegistered(IndID id, FactTypeID factType)
        {
            Dictionary<FactTypeID, IDbFact> facts;
            return _indStubFacts.TryGetValue(id, out facts) && facts.ContainsKey(factType);
        }
        internal void UnregisterIndividualStubFact(IndID id, FactTypeID factType)
        {
            Dictionary<FactTypeID, IDbFact> facts;
            // Unknown people are ignored, and so are fact types that were never registered.
            if (_indStubFacts.TryGetValue(id, out facts))
            {
                facts.Remove(factType);
            }
        }
        internal bool TryGetIndividualStubFact(IndID id, FactTypeID factType, out IDbFact fact)
        {
            Dictionary<FactTypeID, IDbFact> facts;
            if (_indStubFacts.TryGetValue(id, out facts))
            {
                return facts.TryGetValue(factType, out fact);
            }
            fact = null;
            return false;
        }

    }
}
