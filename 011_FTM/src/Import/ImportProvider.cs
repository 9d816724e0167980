using System;
using System.Diagnostics;
using System.IO;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.IO;

namespace FTM.Import
{
    /// <summary>
    /// Default class for implementation to import a file.
    /// </summary>
    /// <remarks>Defines the steps that must be performed for importing a file</remarks>
    public abstract class ImportProvider
    {
        #region Constants

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected ImportProvider()
        {
        }

        /// <summary>
        /// Progress notification thresholds and size estimates shared by all providers; they are
        /// public static fields, so any code can change them for every provider at once.
        /// </summary>
        public static int NotificationLimitSmallTrees = 50;
        public static int NotificationLimitBigTrees = 100;
        public static int AverageAmountOfPeople = 10000;
        public static int AverageAmountOfCitationMedia = 10000;
        public static int CitationMediaCountToShowProgress = 50;
        #endregion

        #region Protected

        /// <summary>
        /// Do a quick surface parse of the source file to get info about the nature of the file before a complete import
        /// </summary>
        /// <returns></returns>
        protected abstract bool InitializeImport(); 

        public abstract ImportPreviewInfo GetImportPreviewInfo();

        /// <summary>
        /// Reads records from the source file and passes to database
        /// </summary>
        /// <returns>Returns true on success</returns>
        protected abstract bool Import();

        /// <summary>
        /// Frees any resources used for importing
        /// </summary>
        protected abstract void Close();

        /// <summary>
        /// Gets an object of import summary information after the file has been successfully imported
        /// </summary>
        /// <returns>ImportSummaryInfo</returns>
        public abstract ImportSummaryInfo GetImportSummaryInfo();

        /// <summary>
        /// Called after a successful/failed import
        /// </summary>
        /// <param name="importComplete">isTrue if the import was successful</param>
        public abstract void Cleanup(bool importComplete);

        #endregion

        #region Properties
        /// <summary>
        /// Kept here as well as on the wrapper because the wrapper only exists after InitImport;
        /// the setter pushes the value on once the wrapper is there.
        /// </summary>
        internal ImportSource _importSource = ImportSource.Other;        
        internal ImportDbWrapper _importDbWrapper;
        
        /// <summary>
        /// The import source
        /// </summary>        
        public ImportSource ImportSource
        {
            get
            {
                return _importSource;
            }
            set
            {
                this._importSource = value;
                // Before InitImport the wrapper is null, so only the field is set; InitImport then
                // copies the field into the new wrapper.
                if (null != _importDbWrapper)
                {
                    _importDbWrapper.ImportSource = value;
                }
            }
        }        

        /// <summary>
        /// The database wrapper wraps the ImportProvider and adds convenience methods for accessing and saving from the database.
        /// </summary>
        public ImportDbWrapper DbWrapper
        {
            // Null until InitImport has been called.
            get { return _importDbWrapper; }
        }

        /// <summary>
        /// The database object used for the import.
        /// </summary>
        /// <value></value>
        /// <returns>The database object used for the import. This can be null.</returns>
        public IFtmDatabaseNext FtmDatabase
        {
            get { return _ftmDatabase; }
        }

        /// <summary>
        /// The Data Service object to get at media files.
        /// </summary>
        /// <value></value>
        /// <returns>The data service passed to InitImport. This can be null.</returns>
        public IDataService DataService
        {
            get { return _dataService; }
        }

        /// <summary>
        /// The .ftm filename of the database
        /// </summary>
        /// <value></value>
        /// <returns>The .ftm filename of the database.</returns>
        public String DatabaseFilename
        {
            get { return _databaseFilename; }
            set { _databaseFilename = value; }
        }

        /// <summary>
        /// The Import Mode passed to InitImport
        /// </summary>
        /// <value></value>
        /// <returns>The Import Mode passed to InitImport.</returns>
        public ImportMode ImportMode
        {
            get { return _importMode; }
        }

        /// <summary>
        /// Time ImportProvider took to process a file in seconds
        /// </summary>
        public double ImportTime
        {
            get
            {
                // Seconds as a fraction: ticks divided by ticks per second, e.g. 5,000,000 ticks
                // at a frequency of 10,000,000 give 0.5.
                return ((double)_stopwatch.ElapsedTicks / (double)Stopwatch.Frequency);
            }
        }

        /// <summary>
        /// Time ImportProvider took to process a file as a TimeSpan instance.
        /// </summary>
        public TimeSpan ImportTimeSpan
        {
            get
            {
                // Reads the stopwatch that DoImport replaces with a new one, so this reflects the
                // last import run.
                return _stopwatch.Elapsed;
            }
        }

        /// <summary>
        /// Check to see if the import operation should be terminated prematurely.
        /// 
        /// Set this to True to stop the import that is running.
        /// </summary>
        /// <value></value>
        /// <returns>Returns True when the Import is to be cancelled or terminated prematurely</returns>
        public bool IsCancelling
        {
            get { return _isCancelling; }
            set { _isCancelling = value; }
        }

        /// <summary>
        /// A detectable error that was encountered which is considered 
        /// too severe to continue the import.
        /// </summary>
        /// <value></value>
        /// <returns>null if no critical error has occurred</returns>
        public string CriticalError
        {
            get { return _critcalError; }
        }

        /// <summary>
        /// The amount of valid records in the import file
        /// </summary>
        public int NumItems
        {
            get { return _numItems; }
        }

        /// <summary>
        /// Amount of errors in the import log, if a log file is used
        /// </summary>
        public int NumErrors
        {
            get { return _numErrs; }
        }
        
        /// <summary>
        /// Check to see if ImportProvider provides preprocessing like creating an index-file when Desktop.ftw is imported.
        /// </summary>
        public bool PerformsPreProcessing
        {
            get { return _performsPreProcess; }
        }

        /// <summary>
        /// Defines if imported file contains media fact types
        /// </summary>
        public bool HasFactMedia
        {
            get { return _hasFactMedia; }
        }

        /// <summary>
        /// Homeperson as defined in import.
        /// If not defined then it's -1.
        /// </summary>
        public Int32 HomePersonId { get; set; }

        /// <summary>
        /// Currently-in-import person as defined in import.
        /// If not defined then it's -1.
        /// </summary>
        /// <remarks>Records which individual the FTW import is currently importing.</remarks>
        public Int32 CurrentPersonId { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Event upon import has been completed and database closed.
        /// 
        /// Is used for replacing the database that was used 
        /// during the import.
        /// </summary>
        public event Action<bool> ImportHasBeenCompleted;

        #endregion

        #region Public
        /// <summary>
        /// Initializes the import
        /// </summary>
        /// <param name="importMode">The kind of import to perform.</param>
        /// <param name="ftmDatabase">The object used to access the database.</param>
        /// <param name="dataService">The service used to get at media files.</param>
        /// <param name="createLogFile">True to create a log file next to the database.</param>
        /// <remarks>After the instance has been configured, call the DoImport method to perform the import</remarks>
        /// <exception cref="InvalidOperationException">Thrown when the import has already been initialized</exception>
        public bool InitImport(ImportMode importMode, IFtmDatabaseNext ftmDatabase, IDataService dataService, bool createLogFile = true)
        {
            // Stays null when no log is wanted; the overload below then skips creating the log.
            string logfilename = null;
            if (createLogFile)
            {
                // The log sits next to the database, e.g. "tree.ftm" becomes "tree.import.log".
                // This dereferences ftmDatabase before the overload checks it.
                logfilename = Path.ChangeExtension(ftmDatabase.FileName, ".import.log");

                // Path.ChangeExtension returns null only when its input is null, so this falls
                // back to the source file's path when the database has no file name.
                if (logfilename == null)
                {
                    logfilename = Path.ChangeExtension(_fileToImport, ".import.log");
                }
            }

            return InitImport(importMode, ftmDatabase, dataService, logfilename);
        }

        /// <summary>
        /// Does the shared setup and then runs the provider-specific InitializeImport; its result
        /// is returned.
        /// </summary>
        public bool InitImport(ImportMode importMode, IFtmDatabaseNext dataProvider, IDataService dataService, string logfilename)
        {
            // A non-null database marks the provider as initialised, so a second call throws
            // rather than replacing the database and wrapper.
            if (_ftmDatabase != null)
            {
                throw new InvalidOperationException("ImportProvider.InitImport() can be called only once");
            }

            _importMode = importMode;
            _ftmDatabase = dataProvider;
            _dataService = dataService;
            // Created before InitializeImport so the provider can already use the wrapper there.
            _importDbWrapper = new ImportDbWrapper(_ftmDatabase);
            // Copies a source that was set before initialisation, since the setter had no wrapper
            // to update then.
            _importDbWrapper.ImportSource = _importSource;

            if (!string.IsNullOrWhiteSpace(logfilename))
            {
                // Failing to open the log is not fatal; the import continues without logging and
                // IsLogOpen reports false.
                try
                {
                    _logFileName = logfilename;
                    _logFile = new LogFile(_logFileName);
                }
                catch (Exception)
                {
                    _logFileName = null;
                    _logFile = null;
                }
            }

            return InitializeImport();
        }

        /// <summary>
        /// Does actual import of a file.
        /// </summary>
        /// <returns>True on success, false on failure</returns>
        public bool DoImport()
        {
            // Passing a null database to InitImport also leaves this null, so DoImport then throws
            // as if InitImport had never been called.
            if (_ftmDatabase == null)
            {
                throw new InvalidOperationException("ImportProvider.InitImport() must be called first.");
            }

            bool success = false;

            // sets flag that we are now importing. When closing the database
            // the caches are NOT cleared if we are importing, in order to speed it up,
            // so we need to remove the caches before opening the db, if it was succesful.
            try
            {
                // Restarted for every run so ImportTime covers only this import.
                _stopwatch = Stopwatch.StartNew();
                _ftmDatabase.Importing = true;
                success = this.Import();
                
                // Subscribers are told before the database leaves import mode, so they can still
                // replace the database used during the import.
                if (ImportHasBeenCompleted != null)
                {
                    // notify subscribers that we are done with the import.
                    ImportHasBeenCompleted(success);
                }

                // if imported then clear caches NOW before opening the db
                if (this.IsCancelling)
                {
                    _ftmDatabase.CancelImport();
                }
                else
                {
                    _ftmDatabase.Importing = false;
                }                

                // A run that reports success but added no individuals becomes a failure with a
                // no-data error, unless a critical error is already set. The books provider is
                // exempt because such a file can hold no people.
                if (_numInds == 0 && success == true && string.IsNullOrEmpty(this._critcalError) && !(this is FTWImportBooksProvider))  // Exception made for Desktop.ftw because it can contain no individuals.
                {
                    success = false;
                    _critcalError = ImportStrings.ImportFileHasNoDataError;
                }  

                // Saves whatever was imported even when the run was marked as failed just above.
                // If an exception escaped earlier, this is skipped and only the finally block
                // runs.
                this._ftmDatabase.SaveAllChanges();
            }
            finally
            {
                // An exception from Cleanup turns the result into failure instead of escaping, so
                // Close and the wrapper cleanup still run.
                try
                {
                    Cleanup(success);
                }
                catch
                {
                    success = false;
                }
                _stopwatch.Stop();
                // Close runs after Cleanup and after the stopwatch stops, so cleanup time counts
                // toward ImportTime but closing does not.
                Close();
                _importDbWrapper.Cleanup();
            }
            return success;
        }
        #endregion

        #region Notifications

        /// <summary>
        /// Raised when the import source has initialized
        /// </summary>
        public event EventHandler<EventArgs<ImportPreviewInfo>> ImportInitialized;

        /// <summary>
        /// Raised when all records in the file have been counted
        /// </summary>
        public event EventHandler<EventArgs<int>> PreProcessingCompleted;

        /// <summary>
        /// Carries a record count to subscribers when the post-processing step begins.
        /// </summary>
        public event EventHandler<EventArgs<int>> PostProcessStarting;

        /// <summary>
        /// Raised when the import has completed
        /// </summary>
        public event EventHandler<EventArgs<ImportSummaryInfo>> ImportCompleted;

        /// <summary>
        /// Raised when ImportProvider needs to stop the import process due to an error
        /// </summary>
        public event EventHandler<System.EventArgs> ImportFailed;

        /// <summary>
        /// Raised when the number of records to process changes
        /// </summary>
        public event EventHandler<EventArgs<int>> RecordsToProcessUpdated;

        /// <summary>
        /// Raised when a records is done processing
        /// </summary>
        public event EventHandler<EventArgs<int>> RecordsProcessed;

        /// <summary>
        /// Raised when the processing step or its text changes, and when records have been processed
        /// and we should update the progress bar by a single increment only.
        /// </summary>
        public event EventHandler<ProcessEventArgs> ProcessingStepChanged;
        /// <summary>
        /// Raised by NotifyProcessingTextChanged with only the text; the step event also carries
        /// the maximum and bar style.
        /// </summary>
        public event EventHandler<ProcessEventArgs> ProcessingTextChanged; 
        /// <summary>
        /// Raised for single-step progress bar updates that carry no count.
        /// </summary>
        public event EventHandler IncrementRecordsProcessed;

        /// <summary>
        /// Raised when the counters of errors, records, media, individuals, families or sources change.
        /// </summary>
        public event EventHandler<EventArgs<int>> IncrementedErrors;
        /// <summary>
        /// Receives the running total of all records, not just other records.
        /// </summary>
        public event EventHandler<EventArgs<int>> IncrementedOther;
        public event EventHandler<EventArgs<int>> IncrementedMedia;
        public event EventHandler<EventArgs<int>> IncrementedIndividuals;
        public event EventHandler<EventArgs<int>> IncrementedFamilies;
        public event EventHandler<EventArgs<int>> IncrementedSources;

        /// <summary>
        /// Notify subscribers that the given import source has initialized
        /// </summary>
        /// <param name="info">More information about the import source</param>
        public void NotifyImportInitialized(ImportPreviewInfo info)
        {
            if (this.ImportInitialized != null)
            {
                ImportInitialized(this, new EventArgs<ImportPreviewInfo>(info));
            }
        }

        /// <summary>
        /// Notify subscribers that the import has completed successfully.
        /// </summary>
        /// <param name="summary">An object containing all the information importing partially of fully imported file</param>
        /// <remarks>You cannot cancel the import after this method is called</remarks>
        public void NotifyImportCompleted(ImportSummaryInfo summary)
        {
            if (this.ImportCompleted != null)
            {
                ImportCompleted(this, new EventArgs<ImportSummaryInfo>(summary));
            }
        }

        /// <summary>
        /// Notify subscribers that the import has failed due to a critical problem
        /// </summary>
        public void NotifyImportFailed()
        {
            if (this.ImportFailed != null)
            {
                this.ImportFailed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Notify subscribers that records in the source file have been counted.
        /// </summary>
        /// <remarks>If there is nothing to pre-process, then it is stronly recommended to continue counting all the records as that is 
        /// a good estimation of the progress of the import.</remarks>
        public void NotifyPreProcessCompleted(int rec)
        {
            if (this.PreProcessingCompleted != null)
            {
                this.PreProcessingCompleted(this, new EventArgs<int>(rec));
            }
        }

        public void NotifyPostProcessStarting(int rec)
        {
            if (this.PostProcessStarting != null)
            {
                this.PostProcessStarting(this, new EventArgs<int>(rec));
            }
        }
        
        /// <summary>
        /// Notify subscribers that the number of records to process has been updated
        /// </summary>
        /// <param name="rec">The new number of records to process</param>
        public void NotifyRecordsToProcessUpdated(int rec)
        {
            if (this.RecordsToProcessUpdated != null)
            {
                this.RecordsToProcessUpdated(this, new EventArgs<int>(rec));
            }
        }

        /// <summary>
        /// Notify subscribers that a records have been processed
        /// </summary>
        /// <param name="pos">The record number last processed</param>
        /// <returns>Returns false if the continuing the import should be stopped</returns>
        public bool NotifyRecordsProcessed(int pos)
        {
            // Cancellation is only reported when someone subscribes; with no subscriber this
            // always returns true.
            if (this.RecordsProcessed != null)
            {
                this.RecordsProcessed(this, new EventArgs<int>(pos));
                return this.IsCancelling == false;
            }
            return true;
        }

        /// <summary>
        /// Notify subscribers that a the import process text should be changed
        /// </summary>
        /// <param name="processingText">The new value of the processing text</param>
        /// <returns>Returns false if the continuing the import should be stopped</returns>
        public bool NotifyProcessingTextChanged(string processingText)
        {
            if (this.ProcessingTextChanged != null)
            {
                this.ProcessingTextChanged(this, new ProcessEventArgs(processingText));
                return this.IsCancelling == false;
            }
            return true;
        }

        /// <summary>
        /// Notify subscribers that the import process text and value should be changed
        /// </summary>
        /// <param name="processingText">The new value of the processing text</param>
        /// <param name="totalProcessingCount">Total number of steps to complete. Set -1 for a marquee style import process bar.</param>
        /// <returns>Returns false if the continuing the import should be stopped</returns>
        public bool NotifyProcessingStepChanged(string processingText, int totalProcessingCount)
        {
            if (this.ProcessingStepChanged != null)
            {
                // A negative total means the length is unknown: a marquee bar is used, with a
                // placeholder maximum of 100.
                System.Windows.Forms.ProgressBarStyle stepping = totalProcessingCount < 0 ? System.Windows.Forms.ProgressBarStyle.Marquee : System.Windows.Forms.ProgressBarStyle.Blocks;
                int                             maximumCount = totalProcessingCount < 0 ? 100 : totalProcessingCount;
                // Passes -1 as the current position.
                this.ProcessingStepChanged(this, new ProcessEventArgs(processingText, -1, maximumCount, stepping));
                return this.IsCancelling == false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when a cancel has been requested, but only if a handler is attached.
        /// </summary>
        public bool NotifyIncrementRecordsProcessed()
        {
            if (IncrementRecordsProcessed != null)
            {
                IncrementRecordsProcessed(this, new EventArgs());
                if (IsCancelling)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Counts one generic record; handlers get the new total record count.
        /// </summary>
        public void NotifyIncrementedOther()
        {
            ++_numRecords;
            if (this.IncrementedOther != null)
            {
                this.IncrementedOther(this, new EventArgs<int>(_numRecords));
            }
        }

        /// <summary>
        /// Individuals, families and sources count both in their own total and in the record total;
        /// media below count in neither.
        /// </summary>
        public void NotifyIncrementedIndividuals()
        {
            ++_numInds;
            ++_numRecords;
            if (this.IncrementedIndividuals != null)
            {
                this.IncrementedIndividuals(this, new EventArgs<int>(_numInds));
            }
        }

        public void NotifyIncrementedFamilies()
        {
            ++_numFamilies;
            ++_numRecords;
            if (this.IncrementedFamilies != null)
            {
                this.IncrementedFamilies(this, new EventArgs<int>(_numFamilies));
            }
        }

        public void NotifyIncrementedSources()
        {
            ++_numSources;   
            ++_numRecords;
            if (this.IncrementedSources != null)
            {
                this.IncrementedSources(this, new EventArgs<int>(_numSources));
            }
        }

        /// <summary>
        /// Media are left out of the record total on purpose.
        /// </summary>
        public void NotifyIncrementedMedia()
        {
            ++_numMedia;
            if (this.IncrementedMedia != null)
            {
                this.IncrementedMedia(this, new EventArgs<int>(_numMedia));
            }
        }

        /// <summary>
        /// Repositories, notes, submissions and submitters each count once in their own total and
        /// once as a generic record.
        /// </summary>
        public void NotifyIncrementedRepositories()
        {
            ++_numRepositories;
            this.NotifyIncrementedOther();   // Media should not be based in numRecords, but other objects (Citation, Music, Photo, Repositories, Source, etc. are generic data that are really counting as one record)
        }
        
        public void NotifyIncrementedNotes()
        {
            ++_numNotes;
            this.NotifyIncrementedOther();  // Media should not be based in numRecords, but other objects (Citation, Music, Photo, Repositories, Source, etc. are generic data that are really counting as one record)
        }

        public void NotifyIncrementedSubmissions()
        {
            ++_numSubmissions;
            this.NotifyIncrementedOther();  // Media should not be based in numRecords, but other objects (Citation, Music, Photo, Repositories, Source, etc. are generic data that are really counting as one record)
        }

        public void NotifyIncrementedSubmitters()
        {
            ++_numSubmitters;
            this.NotifyIncrementedOther();  // Media should not be based in numRecords, but other objects (Citation, Music, Photo, Repositories, Source, etc. are generic data that are really counting as one record)
        }

        /// <summary>
        /// Handlers receive the running error total; NumErrors reads the same field.
        /// </summary>
        public void NotifyIncrementedErrors()
        {
            ++_numErrs;
            if (this.IncrementedErrors != null)
            {
                this.IncrementedErrors(this, new EventArgs<int>(_numErrs));
            }
        }

        /// <summary>
        /// Left empty.
        /// </summary>
        protected void CreateIndexes()
        {
        }
        #endregion

        #region Logger

        /// <summary>
        /// Get the file name of the log file that is open
        /// </summary>
        /// <returns>The log filename or null if no log is open</returns>
        public String LogFilename
        {
            get
            {
                if (_logFile == null)
                {
                    return null;
                }
                return _logFile.FileName;
            }
        }

        /// <summary>
        /// Determine if the log file is open
        /// </summary>
        public bool IsLogOpen
        {
            get
            {
                return _logFile != null;
            }
        }

        /// <summary>
        /// Add a blank line to the log file
        /// </summary>
        public void WriteLog()
        {
            if (this.IsLogOpen)
            {
                _logFile.WriteLine();
            }
        }

        /// <summary>
        /// Write a string to the log file
        /// </summary>
        /// <param name="str">A status message to write to the log, or a log error message if WriteLogError is called</param>
        public void WriteLog(string str)
        {
            if (this.IsLogOpen)
            {
                _logFile.Write(str);
            }
        }

        /// <summary>
        /// Increments the error count for notifications and writes the string to 
        /// the log file.
        /// </summary>
        /// <param name="str">The string to write to the log.</param>
        public void WriteLogError(string str)
        {
            // The error is counted whether or not a log is open, and also when the text is null.
            if (this.IsLogOpen)
            {
                if (str != null)
                {
                    _logFile.Write(str);
                }
            }
            this.NotifyIncrementedErrors();
        }

        /// <summary>
        /// Writes any log entries the are in the cache to the log file.
        /// </summary>
        public void FlushLog()
        {
            if (_logFile != null)
            {
                _logFile.Flush();
            }
        }

        /// <summary>
        /// Closes the log file and saves any log entries the are
        /// in the cache to the log file.
        /// </summary>
        public void CloseLog()
        {
            if (_logFile != null)
            {
                _logFile.Close();
            }
        }
        #endregion

        #region Custom Fact Types
        /// <summary>
        /// IDs below 1000 are treated as built-in fact types; 1000 and above are custom.
        /// </summary>
        public static bool IsDefaultFactType(FactTypeID factype)
        {
            return ((int)factype < 1000);
        }

        /// <summary>
        /// Built-in IDs are never searched for in the database; for custom IDs the database is
        /// asked for that ID.
        /// </summary>
        internal bool FindCustomFactType(FactTypeID factType)
        {
            if ((int)factType < 1000)
                return false;

            return this._ftmDatabase.DbFactTypeManager.Get((int)factType) != null;
        }

        internal bool FindCustomFactType(ImportFactType factType)
        {
            return FindCustomFactType((FactTypeID)factType.FactTypeId);
        }
                
        /// <summary>
        /// Returns false for null and for IDs that are not custom fact types known to the database.
        /// </summary>
        public bool GetCustomFactType(ImportFactType factType)
        {
            // check for nulls
            if (factType == null)
                return false;

            if (!FindCustomFactType(factType))
                return false;

            DoGetCustomFactType(factType);

            return true;
        }

        internal void DoGetCustomFactType(ImportFactType type)
        {                        
            // This replaces only the local parameter; the caller's object is not changed by this
            // assignment.
            type = new ImportFactType(this._ftmDatabase.DbFactTypeManager.Get(type.FactTypeId));
        }
        #endregion

        #region Internal

        /// <summary>
        /// Integer where reading from source file has ended.
        /// </summary>
        internal int _numLines;

        /// <summary>
        /// Total number of valid records in the import file
        /// </summary>
        public int _numRecords;

        /// <summary>
        /// Total number of valid individuals added to the database
        /// </summary>
        public int _numInds;

        /// <summary>
        /// Total number of valid families added to the database
        /// </summary>
        public int _numFamilies;
        
        /// <summary>
        /// Total number of valid media added to the database
        /// </summary>
        public int _numMedia;
        
        /// <summary>
        /// Total number of valid repositories added to the database
        /// </summary>
        internal int _numRepositories;
        
        /// <summary>
        /// Total number of valid sources added to the database
        /// </summary>
        public int _numSources;
        
        /// <summary>
        /// Total number of valid notes added to the database
        /// </summary>
        internal int _numNotes;
        
        /// <summary>
        /// Total number of valid submissions added to the database
        /// </summary>
        internal int _numSubmissions;
        
        /// <summary>
        /// Total number of valid submitters added to the database
        /// </summary>
        internal int _numSubmitters;

        /// <summary>
        /// Internal count of records
        /// </summary>
        internal int _numItems = 0;

        /// <summary>
        /// Number of record that failed to be parsed.
        /// </summary>
        internal int _numErrs;
        
        /// <summary>
        /// If an error has occured that is too severe to continue set the message here
        /// </summary>
        public string _critcalError;

        /// <summary>
        /// Counters not used by the code shown here.
        /// </summary>
        internal int _mediaCount;

        internal int _OleCount;

        internal bool _hasFactMedia;        

        /// <summary>
        /// If true it's set when cancellation has been requested
        /// </summary>
        internal bool _isCancelling;

        /// <summary>
        /// Import mode which defines what kind of import it is doing
        /// </summary>
        internal ImportMode _importMode;

        /// <summary>
        /// If true import provider is pre-processing.
        /// </summary>
        public bool _performsPreProcess;

        /// <summary>
        /// Path to the database file
        /// </summary>
        public string _databaseFilename;

        /// <summary>
        /// Ftm-database interface.
        /// </summary>
        public IFtmDatabaseNext _ftmDatabase;

        /// <summary>
        /// Service to get media files
        /// </summary>
        public IDataService _dataService;

        /// <summary>
        /// Path to the file that is to be imported
        /// </summary>
        public String _fileToImport;

        /// <summary>
        /// Information about the user, such as name to be used as submitter.
        /// </summary>
        public SubmitterInfo _submitterInfo;

        /// <summary>
        /// Log file to which errors should be written.
        /// </summary>
        internal LogFile _logFile;
        internal string _logFileName;

        /// <summary>
        /// Created at construction so the time properties work before DoImport; DoImport replaces
        /// it with a new, running stopwatch.
        /// </summary>
        internal Stopwatch _stopwatch = new Stopwatch();
        #endregion
    }
}
