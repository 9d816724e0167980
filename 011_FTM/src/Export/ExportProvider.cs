/*
 * Base for export formats. InitExport places the data file and any package in a fresh temp
 * directory and lets the subclass prepare. RunExport then asks the subclass for a quick export,
 * and when that declines it picks a database reader and runs the full DoExport. The finished data
 * file may be downgraded in place by FileConverter, packed with its media into a zip (GEDCOM media
 * resized first), wrapped again in a password zip, checked against free disk space and moved to
 * the requested path. Cleanup runs afterwards in every case and deletes the temp directory, and
 * subclasses report progress through the Notify helpers, which keep the counters and raise the
 * matching events.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Shared;
using FTM.Import;

namespace FTM.Export
{
    /// <summary>
    /// Holds options set by the caller before InitExport, paths fixed by InitExport, and the
    /// people, relationships and child links that FilterPeopleToProcess gathers for the subclass to
    /// write.
    /// </summary>
    public abstract class ExportProvider
    {
        // notification logic:
        // update on number of records processed = 50
        // update on percent complete = 100
        public static int NotificationThresholdSmall = 50;
        public static int NotificationThresholdBig = 100;
        public static int PeopleAmountMedian = 10000;
        public static int CitationMediaMedian = 10000;
        public static int ShowProgressThreshold = 50;

        /// <summary>
        /// Extension, with its dot, given to the data file inside the temp directory when a zip
        /// package is created, so the data file can differ in type from the package the caller
        /// named.
        /// </summary>
        protected abstract string ExportFileExtension { get; }

        public FileConverter FileConverter { get; set; }   // A converter that downgrades FTM files to an older Data File Version

        public bool GenerateProjectOnly { get; set; }
        public bool ExportHighResolutionImages { get; set; }

        /// <summary>
        /// Returns the data file inside the temp directory, not the final destination; the file
        /// converter rewrites this path in place before any zipping or moving.
        /// </summary>
        public string ExportedFilePath
        {
            get
            {
                return _outputDataFile;
            }
        }

        /// <summary>
        /// Password for the outermost archive: with PackToZip it goes on the wrapper written by
        /// ToZip and the inner package gets none, otherwise it goes straight on the package written
        /// by ZipFiles.
        /// </summary>
        public string ZipPassword { get; set; }
        /// <summary>
        /// Extension, with its dot, that replaces the caller's on the temp output when PackToZip is
        /// set; the wrapper made by ToZip is still moved to the caller's path as given.
        /// </summary>
        public string FileExt { get; set; }
        public bool PackToZip { get; set; }

        internal ExportErrorType _errorType = ExportErrorType.None;
        internal bool _performsPreProcess;
        internal bool _inited;
        /// <summary>
        /// True when the whole database is exported; the SelectedPeople setter clears it for a
        /// non-empty selection.
        /// </summary>
        internal bool _doEntireFile = true;
        internal bool _includeOnlySelectedItems = true;
        internal bool _includeLivingPeople = true;
        internal bool _includePrivateFacts = true;
        internal bool _includePrivateNotes = true;
        internal bool _includePublications = true;
        internal bool _includeTasks = true;
        internal bool _includeMedia = true;
        internal bool _includePrivateMedia = true;
        internal DataManager _dataManager;
        internal string _dbFileName;
        internal IFtmDatabaseNext _dbFrom;
        internal List<IPerson> _selectedPeople;
        internal string _outputFile;        // Where we want the data finally moved
        internal string _outputDataFile;    // full path of gedcom file
        internal string _outputTempFile;    // Location of the temporary final file
        internal string _outputZipTempFile; // Location of the temporary final zip file
        internal bool _isCancelling;
        internal bool _createZipFile;
        /// <summary>
        /// Set while ZipFiles writes the package and cleared once the package is closed;
        /// DoRunExport polls it before going on.
        /// </summary>
        bool _zippingFiles;
        internal string _tempDirectory;
        internal string _origMediaDirectory;
        internal Dictionary<int, IDbPerson> _people;
        internal List<int> _listPeoplePrivate;
        internal Dictionary<int, IDbRelationship> _relationships;
        internal List<IDbChildRelationship> _listChildren;
        /// <summary>
        /// Maps each entry name inside the package to the source file path; read by ZipFiles and
        /// GetMediaFilesToGDZ, and a null map means only the data file is packed.
        /// </summary>
        internal Dictionary<string, string> _mediaFilesToZip;

        internal bool _include2017Features = false;

        /// <summary>
        /// Filler written in 1000-byte blocks when AddFile stops part way, so the bytes written
        /// still reach the entry size declared up front.
        /// </summary>
        private byte[] bogusData = new byte[1000];

        /// <summary>
        /// True only when DoRunExport opened its own single-thread reader, which its finally block
        /// must close; the shared NextDB is left open.
        /// </summary>
        private bool _dbFromMustBeClosed;

        protected ExportProvider()
        {
        }

        public ExportErrorType ExportError
        {
            get
            {
                return _errorType;
            }
        }

        public bool PerformsPreProcessing
        {
            get { return _performsPreProcess; }
        }

        public List<IPerson> SelectedPeople
        {
            get
            {
                return _selectedPeople;
            }
            set
            {
                _selectedPeople = value;
                // A null or empty list exports the whole file; any other list, even of one person,
                // limits FilterPeopleToProcess to those people.
                _doEntireFile = (_selectedPeople == null) || (_selectedPeople.Count <= 0);
            }
        }

        public int NewHomePerson { get; set; }

        public bool IncludeMedia
        {
            get { return _includeMedia; }
            set { _includeMedia = value; }
        }

        public bool Include2017Features
        {
            get { return _include2017Features; }
            set { _include2017Features = value; }
        }

        public bool IncludePrivateMedia
        {
            get { return _includePrivateMedia; }
            set { _includePrivateMedia = value; }
        }

        public bool IncludeOnlySelectedItems
        {
            get { return _includeOnlySelectedItems; }
            set { _includeOnlySelectedItems = value; }
        }

        public bool IncludeLivingPeople
        {
            get { return _includeLivingPeople; }
            set { _includeLivingPeople = value; }
        }

        public bool IncludePrivateFacts
        {
            get { return _includePrivateFacts; }
            set { _includePrivateFacts = value; }
        }

        public bool IncludePrivateNotes
        {
            get { return _includePrivateNotes; }
            set { _includePrivateNotes = value; }
        }

        public bool IncludePublications
        {
            get { return _includePublications; }
            set { _includePublications = value; }
        }

        public bool IncludeTasks
        {
            get { return _includeTasks; }
            set { _includeTasks = value; }
        }

        /// <summary>
        /// Polled between stages by DoRunExport, per file by ZipFiles and per chunk by AddFile, and
        /// checked by NotifyRecordsProcessed after each progress event.
        /// </summary>
        public bool IsCancelling
        {
            get
            {
                return _isCancelling;
            }
            set
            {
                _isCancelling = true;
            }
        }

        #region data members
        /// <summary>
        /// _numItems counts processed records for progress, _numRecords counts written records of
        /// every kind except errors, _numErrs counts errors alone and _numZipped counts files
        /// passed to AddFile.
        /// </summary>
        internal int _numItems;
        internal int _numErrs;
        internal int _numInds;
        internal int _numFamilies;
        internal int _numMedia;      
        internal int _numRepositories;
        internal int _numSources;
        internal int _numNotes;
        internal int _numSubmissions;
        internal int _numSubmitters;
        internal int _numOther;
        internal int _numRecords;
        internal int _numLines;
        internal int _numZipped;
        #endregion

        public int NumItems
        {
            get { return _numItems; }
        }

        /// <summary>
        /// Must run before RunExport, which does nothing and returns false unless this succeeded.
        /// With createZip the data file takes the caller's base name plus ExportFileExtension and
        /// the package keeps the caller's file name, both in the temp directory: for D:\out\fam.zip
        /// and .ged the data is temp\fam.ged and the package temp\fam.zip. Without createZip the
        /// data file is itself the temp output, temp\fam.zip here.
        /// </summary>
        public bool InitExport(DataManager dbManager, string outputFile, bool createZip)
        {
            // Each export gets its own temp directory, which Cleanup later deletes with all its
            // contents.
            _tempDirectory = FileUtils.GetNextTempDir(true);

            _createZipFile = createZip;
            if (_createZipFile)
            {
                _outputDataFile = Path.Combine(_tempDirectory, Path.GetFileNameWithoutExtension(outputFile) + ExportFileExtension);
                // With PackToZip the package name takes FileExt, and ToZip later wraps that file
                // under the same name.
                string fileExt = PackToZip ? Path.ChangeExtension(Path.GetFileName(outputFile), FileExt) : Path.GetFileName(outputFile);
                _outputTempFile = Path.Combine(_tempDirectory, fileExt);
                _outputFile = outputFile;
            }
            else
            {
                _outputDataFile = Path.Combine(_tempDirectory, Path.GetFileName(outputFile));
                if (PackToZip)
                {
                    _outputDataFile = Path.ChangeExtension(_outputDataFile, FileExt);
                }
                _outputTempFile = _outputDataFile;
                _outputFile = outputFile;
            }

            _dataManager = dbManager;
            _origMediaDirectory = _dataManager.MediaDirectory;

            // The subclass hook runs last because it may rely on the paths, data manager and media
            // directory set above.
            _inited = DoInitExport();

            return _inited;
        }

        /// <summary>
        /// Lets the subclass list media problems before export; the base hook returns true and adds
        /// none. On an exception the error type becomes Unknown unless the subclass already set
        /// one, and the exception is rethrown.
        /// </summary>
        public bool CheckMediaForExport(ref List<FileProblem> mediaProblems)
        {
            bool miscError = false;
            try
            {
                miscError = DoCheckMedia(ref mediaProblems);
            }
            catch
            {
                if (_errorType == ExportErrorType.None)
                {
                    _errorType = ExportErrorType.Unknown;
                }
                miscError = false;
                throw;
            }
            return miscError;
        }

        /// <summary>
        /// Run the main export code
        /// </summary>
        /// <returns>True if export successful otherwise false</returns>
        public bool RunExport()
        {
            // Cleanup runs on success, failure or exception alike, so the temp directory is
            // removed in every case; an exception keeps any specific error type already set and
            // otherwise records Unknown before it is rethrown.
            bool exportedOK = false;
            try
            {
                exportedOK = DoRunExport();
            }
            catch
            {
                if (_errorType == ExportErrorType.None)
                {
                    _errorType = ExportErrorType.Unknown;
                }
                exportedOK = false;
                throw;
            }
            finally
            {
                Cleanup(exportedOK);
            }

            return exportedOK;
        }

        private bool DoRunExport()
        {
            bool exportedOK = false;
            _dbFromMustBeClosed = false;
            if (_inited == true)
            {
                // A subclass that can finish without reading the database returns true here, and
                // the full DoExport with its database setup is skipped.
                exportedOK = DoQuickExport();
                try
                {
                    if (exportedOK == false)
                    {
                        // In STA mode a separate read-only reader is requested; if none comes back
                        // the shared NextDB is used instead and is not closed afterwards.
                        if (STAModeUsingDBFrom)
                        {
                            _dbFrom = _dataManager.GetSingleThreadReadonlyFastNextDB();
                            if (_dbFrom != null)
                            {
                                _dbFromMustBeClosed = true;
                            }
                        }

                        if (_dbFrom == null)
                        {
                            _dbFrom = _dataManager.NextDB;
                        }

                        exportedOK = DoExport();
                    }

                    // Cancellation is checked after the export and again after the downgrade, so
                    // nothing is zipped or moved once cancelled; the finally block still closes
                    // any reader opened here.
                    if (IsCancelling)
                    {
                        return false;
                    }

                    // The downgrade rewrites the temp data file before it is zipped or moved, so
                    // the package and the final file both hold the converted version.
                    if (exportedOK && FileConverter != null)
                    {
                        NotifyFileDowngradeStarted();
                        FileConverter.Convert(ExportedFilePath);
                    }

                    if (IsCancelling)
                    {
                        return false;
                    }

                    // ZipFiles packs the data file and media into _outputTempFile. The wait below
                    // polls _zippingFiles at most 70 times, 100 ms apart, so it gives up after
                    // about 7 seconds.
                    if (exportedOK && _createZipFile)
                    {
                        exportedOK = ZipFiles();

                        // Wait for ZipFiles thread runs to finish before going any further. 
                        // Otherwise, we are leaving a temp folder behind in the temp directory.
                        for (int i = 70; _zippingFiles && i > 0; i--)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    // With GenerateProjectOnly the space check and the move below are skipped, so
                    // nothing is placed at _outputFile.
                    if (exportedOK && !GenerateProjectOnly)
                    {
                        // The space check runs only when the first letters of the two paths differ
                        // and the destination is not a UNC path starting with two backslashes:
                        // temp C:\... with output D:\out\fam.zip is checked, output C:\... is not.
                        if (_outputTempFile.ToUpper()[0] != _outputFile.ToUpper()[0] &&
                            _outputFile.Substring(0, 2) != @"\\")
                        {
                            // Determine if there is sufficient free disk space.
                            FileInfo fi = new FileInfo(_outputTempFile);
                            // An existing target is deleted before the move, so its room counts as free.
                            ulong targetLength = File.Exists(_outputFile) ? Convert.ToUInt64(new FileInfo(_outputFile).Length) : 0;
                            // Example: 400 MB free plus an existing 300 MB target gives 700 MB,
                            // enough for a 600 MB temp file; with no target the same file fails as
                            // NotEnoughDiskSpace and nothing is moved.
                            if (FTM.Shared.Utils.AvailableDiskSpace(_outputFile) + targetLength < Convert.ToUInt64(fi.Length))
                            {
                                exportedOK = false;
                                _errorType = ExportErrorType.NotEnoughDiskSpace;
                            }
                        }

                        if (exportedOK)
                        {
                            // With PackToZip the temp output is wrapped in one more zip by ToZip,
                            // and that wrapper, not the temp output, is moved to the destination.
                            if (PackToZip)
                            {
                                try
                                {
                                    ToZip();
                                }
                                catch
                                {
                                    // An error here fails the export
                                    exportedOK = false;
                                }
                                // The move happens only if ToZip succeeded and a zip file was
                                // actually produced.
                                if (exportedOK && File.Exists(_outputZipTempFile))
                                {
                                    // File.Move throws when the destination exists, so any earlier
                                    // file at the destination is deleted first.
                                    if (File.Exists(_outputFile))
                                    {
                                        File.Delete(_outputFile);
                                    }
                                    File.Move(_outputZipTempFile, _outputFile);
                                }
                            }
                            else
                            {
                                // Move the created file
                                if (File.Exists(_outputTempFile))
                                {
                                    if (File.Exists(_outputFile))
                                    {
                                        File.Delete(_outputFile);
                                    }
                                    File.Move(_outputTempFile, _outputFile);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Only a reader opened above is closed; the shared NextDB used as fallback
                    // stays open for the data manager.
                    if (_dbFromMustBeClosed)
                    {
                        // Close the database that was opened
                        _dbFrom.Close();
                        _dbFrom = null;
                    }
                }
            }

            return exportedOK;
        }

        /// <summary>
        /// Performs Cleanup actions after the export is done
        /// </summary>
        public void Cleanup(bool success)
        {
            // Delete the temp directory
            try
            {
                // Any failure deleting the temp directory is ignored, so DoCleanup still runs and
                // receives the success flag.
                if (Directory.Exists(_tempDirectory))
                {
                    Directory.Delete(_tempDirectory, true);
                }
            }
            catch (Exception)
            {
            }
            DoCleanup(success);
        }

        void CopyDatabaseProgress(int cur, int total)
        {
        }

        /// <summary>
        /// True on each multiple of threshold and on the last item, so progress is reported in
        /// steps and once at the end: with threshold 50 and total 130, current 50, 100 and 130
        /// report and 120 does not. A threshold of zero throws DivideByZeroException.
        /// </summary>
        protected bool CheckCurrentReachThreshold(int threshold, int current, int total)
        {
            return (current % threshold == 0) || (current == total);
        }

        # region Virtual Methods
        protected abstract bool DoInitExport();
        protected abstract bool DoQuickExport();
        protected abstract bool DoExport();
        protected abstract void DoCleanup(bool success);
        /// <summary>
        /// A subclass that returns true gets a separate single-thread read-only database for
        /// DoExport, which DoRunExport closes afterwards.
        /// </summary>
        protected virtual bool STAModeUsingDBFrom
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The base version reports no problems and returns true; CheckMediaForExport passes its
        /// result straight through.
        /// </summary>
        protected virtual bool DoCheckMedia(ref List<FileProblem> mediaProblems)
        {
            return true;
        }
        # endregion

        #region Events
        /// <summary>
        /// Each Notify helper below raises at most one of these events and only when it has
        /// subscribers; FileDowngradeStarted, ZipStarted and RecordsProcessed are also raised
        /// during DoRunExport and zipping.
        /// </summary>
        public event EventHandler<EventArgs<ImportPreviewInfo>> ExportInitialized;
        public event EventHandler<EventArgs<int>> PreProcessingCompleted;
        public event EventHandler<EventArgs<int>> SaveToFileStarted;
        public event EventHandler<EventArgs> FileDowngradeStarted;
        public event EventHandler<EventArgs<int>> ZipStarted;
        public event EventHandler<EventArgs<int>> RecordsToProcessUpdated;
        public event EventHandler<EventArgs<int>> RecordsProcessed;
        public event EventHandler IncrementRecordsProcessed;
        public event EventHandler<EventArgs<int>> IncrementedErrors;
        public event EventHandler<EventArgs<int>> IncrementedOther;
        public event EventHandler<EventArgs<int>> IncrementedIndividuals;
        public event EventHandler<EventArgs<int>> IncrementedFamilies;
        public event EventHandler<EventArgs<int>> IncrementedSources;
        public event EventHandler<EventArgs<int>> IncrementedMedia;
        public event EventHandler<EventArgs<ImportSummaryInfo>> ExportWorkFinished;
        public event EventHandler<EventArgs> PhaseCompleted;
        public event EventHandler<ProcessEventArgs> ProcessingTextChanged;

        protected void NotifyProcessingTextChanged(string text)
        {
            if (ProcessingTextChanged != null)
            {
                ProcessingTextChanged(this, new ProcessEventArgs(text));
            }
        }

        protected void NotifyPhaseCompleted()
        {
            if (PhaseCompleted != null)
            {
                PhaseCompleted(this, new EventArgs());
            }
        }

        protected void NotifyExportInitialized(ImportPreviewInfo info)
        {
            if (ExportInitialized != null)
            {
                ExportInitialized(this, new EventArgs<ImportPreviewInfo>(info));
            }
        }

        public void NotifyPreProcessCompleted(int rec)
        {
            if (PreProcessingCompleted != null)
            {
                PreProcessingCompleted(this, new EventArgs<int>(rec));
            }
        }

        protected void NotifyProcessingCompleteSaveStarted(int rec)
        {
            if (SaveToFileStarted != null)
            {
                SaveToFileStarted(this, new EventArgs<int>(rec));
            }
        }

        protected void NotifyFileDowngradeStarted()
        {
            if (FileDowngradeStarted != null)
            {
                FileDowngradeStarted(this, new EventArgs());
            }
        }

        protected void NotifyZipStarted(int rec)
        {
            if (ZipStarted != null)
            {
                ZipStarted(this, new EventArgs<int>(rec));
            }
        }

        protected void NotifyRecordsToProcessUpdated(int rec)
        {
            if (RecordsToProcessUpdated != null)
            {
                RecordsToProcessUpdated(this, new EventArgs<int>(rec));
            }
        }

        /// <summary>
        /// Returns false only when a handler is attached and cancellation has been requested,
        /// letting the caller stop its loop; with no handler it returns true even while cancelling.
        /// </summary>
        protected bool NotifyRecordsProcessed(int pos)
        {
            if (RecordsProcessed != null)
            {
                RecordsProcessed(this, new EventArgs<int>(pos));
                if (IsCancelling)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pre-increments, so the first call reports 1 and _numItems always equals the last count
        /// reported.
        /// </summary>
        protected bool NotifyIncrementRecordsProcessed()
        {
            return NotifyRecordsProcessed(++_numItems);
        }

        /// <summary>
        /// Every record kind except errors also bumps _numRecords, so it equals individuals plus
        /// families plus sources plus media plus other records.
        /// </summary>
        protected void NotifyIncrementedOther()
        {
            _numOther++;
            _numRecords++;
            if (IncrementedOther != null)
            {
                IncrementedOther(this, new EventArgs<int>(_numOther));
            }
        }

        protected void NotifyIncrementedIndividuals()
        {
            _numInds++;
            _numRecords++;
            if (IncrementedIndividuals != null)
            {
                IncrementedIndividuals(this, new EventArgs<int>(_numInds));
            }
        }

        protected void NotifyIncrementedFamilies()
        {
            _numFamilies++;
            _numRecords++;
            if (IncrementedFamilies != null)
            {
                IncrementedFamilies(this, new EventArgs<int>(_numFamilies));
            }
        }

        protected void NotifyIncrementedSources()
        {
            _numSources++;
            _numRecords++;
            if (IncrementedSources != null)
            {
                IncrementedSources(this, new EventArgs<int>(_numSources));
            }
        }

        protected void NotifyIncrementedMedia()
        {
            _numMedia++;
            _numRecords++;
            if (IncrementedMedia != null)
            {
                IncrementedMedia(this, new EventArgs<int>(_numMedia));
            }
        }

        /// <summary>
        /// Repositories, notes, submissions and submitters keep their own counters but are reported
        /// and summarised as other records through NotifyIncrementedOther.
        /// </summary>
        protected void NotifyIncrementedRepositories()
        {
            _numRepositories++;
            NotifyIncrementedOther();
        }

        protected void NotifyIncrementedNotes()
        {
            _numNotes++;
            NotifyIncrementedOther();
        }

        protected void NotifyIncrementedSubmissions()
        {
            _numSubmissions++;
            NotifyIncrementedOther();
        }

        protected void NotifyIncrementedSubmitters()
        {
            _numSubmitters++;
            NotifyIncrementedOther();
        }

        protected void NotifyIncrementedErrors()
        {
            _numErrs++;
            if (IncrementedErrors != null)
            {
                IncrementedErrors(this, new EventArgs<int>(_numErrs));
            }
        }

        /// <summary>
        /// The summary is built only when someone listens; it carries the individual, family,
        /// media, source, other and error counts, with zero and an empty time span for the
        /// remaining values.
        /// </summary>
        protected void NotifyExportWorkFinished()
        {
            if (ExportWorkFinished != null)
            {
                ImportSummaryInfo result = new ImportSummaryInfo(null, null, null,
                                                                 _numInds,
                                                                 _numFamilies,
                                                                 _numMedia,
                                                                 _numSources,
                                                                 _numOther,
                                                                 _numErrs,
                                                                 0, new TimeSpan(0, 0, 0));
                ExportWorkFinished(this, new EventArgs<ImportSummaryInfo>(result));
            }
        }
        #endregion

        /// <summary>
        /// Example: C:\out\fam.ged gives C:\out\fam Media\, a name without a dot gains the suffix
        /// directly, and null gives null. ZipFiles deletes this folder after packing.
        /// </summary>
        internal string GetMediaDirectory(string dataFile)
        {
            if (dataFile == null)
            {
                return null;
            }
            if (dataFile.IndexOf(".") == -1)
            {
                return dataFile + " Media\\";
            }
            return dataFile.Substring(0, dataFile.LastIndexOf(".")) + " Media\\";
        }

        /// <summary>
        /// The media files to pack, by their name in the package: the file's path, its size when it
        /// exists, and the name again as the package entry.
        /// </summary>
        internal Dictionary<string, (string, long?, string)> GetMediaFilesToGDZ
        {
            // The file system is checked on every read, and a null media map gives null rather
            // than an empty dictionary.
            get
            {
                return _mediaFilesToZip?.ToDictionary(m => m.Key, m => (m.Value, File.Exists(m.Value) ? new FileInfo(m.Value).Length : (long?)null, m.Key));
            }
        }

        /// <summary>
        /// Must run while _dbFrom is set, which DoRunExport does just before DoExport. For a
        /// selection, each person is loaded by ID, and a repeated ID throws on Add. Every
        /// relationship of those people is then kept once by ID, with its child links kept only
        /// when the child is also selected. Otherwise all people, relationships and child links are
        /// loaded, and _listPeoplePrivate starts empty either way.
        /// </summary>
        internal void FilterPeopleToProcess()
        {
            if (!_doEntireFile)
            {
                _people = new Dictionary<int, IDbPerson>(_selectedPeople.Count);
                _listPeoplePrivate = new List<int>();
                _relationships = new Dictionary<int, IDbRelationship>(_selectedPeople.Count);
                _listChildren = new List<IDbChildRelationship>(_selectedPeople.Count);

                IDbPerson p;
                IList<IDbChildRelationship> cr;

                // first all the people in selectedPeople
                foreach (IPerson i in _selectedPeople)
                {
                    p = _dbFrom.DbPersonManager.Get((int)i.ID);
                    _people.Add((int)i.ID, p);
                }

                // now all the relationships for those people
                foreach (IDbPerson i in _people.Values)
                {
                    // personid1/2
                    foreach (IDbRelationship r in i.Relationships)
                    {
                        // Child links are gathered only the first time a relationship is met, so a
                        // couple who are both selected do not add their children twice.
                        if (!_relationships.ContainsKey(r.ID))
                        {
                            cr = r.ChildRelationships;
                            if (cr != null && cr.Count > 0)
                            {
                                foreach (IDbChildRelationship cc in cr)
                                {
                                    // A link is kept when its child is selected, whether or not
                                    // both partners of the relationship are.
                                    if (_people.ContainsKey(cc.PersonId))
                                        _listChildren.Add(cc);
                                }
                            }

                            _relationships.Add(r.ID, r);
                        }
                    }
                }
            }
            else
            {
                _people = new Dictionary<int, IDbPerson>(0);
                // Capacity 0 is only a starting size; the dictionary grows as the objects are
                // enumerated.
                foreach (IDbPerson i in _dbFrom.DbPersonManager.EnumerateAllObjects())
                {
                    _people.Add(i.ID, i);
                }
                _listPeoplePrivate = new List<int>();
                _relationships = new Dictionary<int, IDbRelationship>(0);
                foreach (IDbRelationship i in _dbFrom.DbRelationshipManager.EnumerateAllObjects())
                {
                    _relationships.Add(i.ID, i);
                }
                _listChildren = new List<IDbChildRelationship>(0);
                foreach (IDbChildRelationship i in _dbFrom.DbChildRelationshipManager.EnumerateAllObjects())
                {
                    _listChildren.Add(i);
                }
            }
        }

        protected void CloseLog()
        {
        }

        /// <summary>
        /// Wraps _outputTempFile alone in a new zip under a "zip" subfolder of the temp directory,
        /// keeping its file name and protected by ZipPassword, and records the path in
        /// _outputZipTempFile for the move in DoRunExport.
        /// </summary>
        private void ToZip()
        {
            string tempZipDirectory = Path.Combine(Path.GetDirectoryName(_outputTempFile), "zip");
            DirectoryInfo di = Directory.CreateDirectory(tempZipDirectory);
            _outputZipTempFile = Path.Combine(di.FullName, Path.GetFileName(_outputTempFile));
            ZipOutputStream zipFile = new ZipOutputStream(File.Create(_outputZipTempFile));
            zipFile.Password = ZipPassword;
            AddFile(zipFile, Path.GetFileName(_outputTempFile), _outputTempFile);
            zipFile.Close();
        }

        /// <summary>
        /// Zip up all the files that were generated for export
        /// </summary>
        /// <returns>True if all files zipped successfully, otherwise false</returns>
        private bool ZipFiles()
        {
            // The media folder is derived from the data file name and is removed after packing
            // whatever the outcome, with any error there ignored.
            string mediaFolder = GetMediaDirectory(_outputDataFile);
            // The announced total counts the data file plus each media entry: with 12 media files
            // listeners expect 13, one per AddFile call.
            NotifyZipStarted(_mediaFilesToZip != null ? _mediaFilesToZip.Count + 1 : 1);

            bool zippedOK = false;
            _zippingFiles = true;
            ZipOutputStream zipFile = new ZipOutputStream(File.Create(_outputTempFile));
            // When PackToZip is set the password is kept for the outer wrapper made by ToZip, so
            // this inner package is written without one.
            zipFile.Password = PackToZip ? null : ZipPassword;
            // The data file goes in first under its own name at the package root, and media
            // entries follow under their relative names.
            AddFile(zipFile, Path.GetFileName(_outputDataFile), _outputDataFile);

            if (!_isCancelling)
            {
                // Zip up all the media files
                if (_mediaFilesToZip != null && _mediaFilesToZip.Count > 0)
                {
                    DirectoryInfo hed = new DirectoryInfo(mediaFolder);
                    string headDir = hed.Name;

                    foreach (string relativePath in _mediaFilesToZip.Keys)
                    {
                        if (_isCancelling) break;
                        string filename = _mediaFilesToZip[relativePath];
                        // Only the GEDCOM exporter shrinks images; other exporters pack media
                        // files unchanged.
                        if (this is GedcomExportProvider)
                            filename = ResizeMedia(filename);
                        AddFile(zipFile, relativePath, filename);
                        // A resized copy lives in the temp directory and is deleted as soon as it
                        // is packed, so at most one copy exists at a time.
                        if (_tempImagePath != null && filename == _tempImagePath)
                        {
                            File.Delete(_tempImagePath);
                        }
                    }
                }
            }
            zipFile.Close();
            _zippingFiles = false;
            // On cancellation the package is still closed, but the data file is deleted and false
            // is returned, so DoRunExport moves nothing.
            if (_isCancelling)
            {
                if (File.Exists(_outputDataFile))
                {
                    File.Delete(_outputDataFile);
                }
            }
            else
            {
                zippedOK = true;
            }
            try
            {
                if (Directory.Exists(mediaFolder))
                {
                    Directory.Delete(mediaFolder, true);
                }
            }
            catch (Exception)
            {
            }
            return zippedOK;
        }

        /// <summary>
        /// Streams one file into the next zip entry in 40 KB chunks, taking the entry's date and
        /// size from the file. A missing file, or cancellation before starting, adds no entry, yet
        /// the file still counts as processed for progress.
        /// </summary>
        private void AddFile(ZipOutputStream zipFile, string fileName, string filePath)
        {
            ZipEntry entry = new ZipEntry(fileName);
            FileInfo dataFile = new FileInfo(filePath);
            if (dataFile.Exists & !_isCancelling)
            {
                entry.DateTime = dataFile.LastWriteTime;
                entry.Size = dataFile.Length;
                zipFile.PutNextEntry(entry);
                FileStream gedcomRead = File.OpenRead(filePath);
                byte[] buffer = new byte[40 * 1024];
                int sourceBytes = 0;

                long len = dataFile.Length;
                do
                {
                    sourceBytes = gedcomRead.Read(buffer, 0, buffer.Length);
                    zipFile.Write(buffer, 0, sourceBytes);
                    len = len - sourceBytes;
                    // Once cancelled part way through, the rest of the declared size is filled in
                    // 1000-byte blocks so the entry length matches entry.Size: for 2500 bytes left
                    // it writes 1000, 1000 and 500.
                    if (_isCancelling)
                    {
                        for (; len > 0; len = len - 1000)
                        {
                            zipFile.Write(bogusData, 0, (len < 1000 ? (int)len : 1000));
                        }
                        gedcomRead.Close();
                        return;
                    }
                } while (sourceBytes > 0);
                gedcomRead.Close();
            }
            // Each call reports one more zipped file through RecordsProcessed, and the cancel
            // result of that call is ignored here.
            NotifyRecordsProcessed(++_numZipped);
        }

        /// <summary>
        /// Path of the latest resized copy; ZipFiles compares against it to tell when a returned
        /// path is a temp copy to delete.
        /// </summary>
        private string _tempImagePath;
        /// <summary>
        /// Returns the path to pack: the original when the image fits, cannot be read or fails to
        /// save, otherwise a resized copy in the temp directory. Limits are 1024 by 1024 pixels at
        /// 72 dpi, or 2000 by 2000 pixels at 200 dpi with ExportHighResolutionImages.
        /// </summary>
        private string ResizeMedia(string filePath)
        {
            long quality = 75;
            int h = 1024;
            int w = 1024;
            float r = 72;
            if (ExportHighResolutionImages)
            {
                w = 2000;
                h = 2000;
                r = 200;
            }
            try
            {
                using (Bitmap image = (Bitmap)ImageUtils.ImageFromFile(filePath, false))
                {
                    // Images within both pixel limits are returned unchanged, dpi included.
                    if (image.Width > w || image.Height > h)
                    {
                        int origWidth = w;
                        int origHeight = h;
                        // Both scale factors are computed and the smaller one applied, keeping the
                        // aspect ratio: a 3000 by 1500 image with 1024 limits gives 0.341 and
                        // 0.683, so the width stays 1024 and the height becomes 512.
                        double hnew = Convert.ToDouble(w) / Convert.ToDouble(image.Width);
                        double hneww = Convert.ToDouble(h) / Convert.ToDouble(image.Height);
                        if (hnew < hneww)
                            origHeight = Convert.ToInt32(Convert.ToDouble(image.Height) * hnew);  // height
                        else
                            origWidth = Convert.ToInt32(Convert.ToDouble(image.Width) * hneww);  // width

                        // Only the stored dpi is capped at r here; the pixel size comes from the
                        // resize below.
                        if (image.HorizontalResolution > r || image.VerticalResolution > r)
                        {
                            // cap the dpi resolution but don't change the actual resolution
                            image.SetResolution(image.HorizontalResolution > r ? r : image.HorizontalResolution, image.VerticalResolution > r ? r : image.VerticalResolution);
                        }
                        using (var newImage = ImageUtils.Resize(image, new Size(origWidth, origHeight), Color.White))
                        {
                            // The copy takes the source's file name, so an earlier copy with that
                            // name is deleted first, and its extension picks the save format
                            // below, with JPEG saved at quality 75.
                            _tempImagePath = Path.Combine(_tempDirectory, Path.GetFileName(filePath));
                            if (File.Exists(_tempImagePath))
                            {
                                File.Delete(_tempImagePath);
                            }
                            // Save the resized image
                            switch (Path.GetExtension(_tempImagePath).ToLower())
                            {
                                case ".jpeg":
                                case ".jpg":
                                    ImageUtils.Save((Bitmap)newImage, ImageFormat.Jpeg, quality, _tempImagePath);
                                    break;
                                case ".gif":
                                    newImage.Save(_tempImagePath, ImageFormat.Gif);
                                    break;
                                case ".tiff":
                                case ".tif":
                                    newImage.Save(_tempImagePath, ImageFormat.Tiff);
                                    break;
                                case ".bmp":
                                    newImage.Save(_tempImagePath, ImageFormat.Bmp);
                                    break;
                                case ".ping":
                                case ".png":
                                    newImage.Save(_tempImagePath, ImageFormat.Png);
                                    break;
                                default:
                                    newImage.Save(_tempImagePath);
                                    break;
                            }
                            filePath = _tempImagePath;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // swallow any errors
            }
            return filePath;
        }
    }

    /// <summary>
    /// Groups a fact's source type, source ID and fact type into one value; as a struct it compares
    /// by field values, so equal triples compare equal.
    /// </summary>
    internal struct FactRetrieveKey
    {
        public FactSourceType SourceType;
        public int SourceId;
        public int FactType;

        public FactRetrieveKey(FactSourceType fst, int sourceId, int factType)
        {
            SourceType = fst;
            SourceId = sourceId;
            FactType = factType;
        }
    }
}
