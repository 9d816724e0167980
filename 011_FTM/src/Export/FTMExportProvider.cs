/*
 * Builds a new .ftm tree database from the tree open in _dataManager and _dbFrom, honouring the
 * export options for selected items, living people, private facts, notes, tasks, publications and
 * media. DoQuickExport handles the unfiltered case by copying the whole file and deleting whole
 * tables or filtered rows through a SQLite export provider. DoExport instead creates an empty
 * database and copies records phase by phase inside one transaction. Earlier phases fill shared ID
 * lists that later phases use as filters: people and relationships queue facts, facts record used
 * fact and place IDs, and sources record citations and master sources. The order of the Process
 * calls in DoExport must be kept.
 */
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace FTM.Export
{
    /// <summary>
    /// Relies on inherited state such as _people, _relationships, _listChildren,
    /// _listPeoplePrivate, _dbFrom, _dataManager, _outputDataFile, _mediaFilesToZip and the Include
    /// flags. Its own fields hold the output database and the filter sets passed between phases.
    /// </summary>
    public class FTMExportProvider : ExportProvider
    {
        /// <summary>
        /// Storage provider for the output file. DoExport and OpenDB create it, and SaveToFile and
        /// CloseDB close it and set it to null.
        /// </summary>
        private IFtmFileDatabase _dbStorage;
        /// <summary>
        /// Data provider over _dbStorage. Every Process method inserts its records through it. No
        /// method here resets it to null.
        /// </summary>
        private IFtmDatabaseNext _dbOutput;
        private IDbAnalyzer _analyzer;
        /// <summary>
        /// IDs of facts written by ProcessFacts. ProcessSources keeps only citation links whose
        /// LinkId is here, unless the export covers the entire file with living people.
        /// ProcessMedia drops fact media links whose fact ID is missing here.
        /// </summary>
        private List<int> _listFactIsUsed;
        /// <summary>
        /// Master source IDs referenced by exported citations. ProcessSources fills it only when
        /// IncludeOnlySelectedItems is set, and it is read only under that same flag.
        /// </summary>
        private List<int> _listMasterSourcesUsed;
        /// <summary>
        /// Used as a set of citation IDs, with each key stored as its own value. ProcessSources
        /// fills it in selected-items mode. ProcessWebLinks and ProcessMedia read it, and they run
        /// after ProcessSources.
        /// </summary>
        private Dictionary<int, int> _listCitationsUsed;
        /// <summary>
        /// Place IDs used by exported facts. Created and filled by ProcessFacts only in
        /// selected-items mode, then used by ProcessPlaces to skip every other place.
        /// </summary>
        private List<int> _listPlacesUsed;
        /// <summary>
        /// Queue of facts to copy, keyed by owner kind, owner ID and fact type, where a fact type
        /// of 0 means every fact of the owner. Being a set, a repeated key is queued once.
        /// </summary>
        private HashSet<FactRetrieveKey> _factsToRetrieve;
        /// <summary>
        /// Estimated number of facts to copy. It is used as the initial capacity of the fact and
        /// place lists and in the progress total that DoExport reports.
        /// </summary>
        private int _factsCount;
        /// <summary>
        /// SQLite-level provider used only by the quick-copy path to count, delete and rewrite rows
        /// in the copied file.
        /// </summary>
        private IDataExportProvider _exporter = null;
        /// <summary>
        /// Set by ProcessPeople when NewHomePerson matches an exported person. SaveToFile only
        /// writes NewHomePerson when this is true.
        /// </summary>
        private bool _newHomePersonIsValid = false;

        #region Constructor
        public FTMExportProvider()
        {
            InitCode();
        }
        #endregion

        #region Protected Properties

        protected override string ExportFileExtension
        {
            get
            {
                return ".ftm";
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the inherited _performsPreProcess flag. DoExport reports the end of the pre-process
        /// step through NotifyPreProcessCompleted.
        /// </summary>
        private void InitCode()
        {
            _performsPreProcess = true;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Removes any earlier output file, because the quick path's File.Copy without overwrite
        /// would throw if the target existed, and DoExport creates the database afresh. An
        /// IOException during deletion is ignored, and the method returns true in every case.
        /// </summary>
        protected override bool DoInitExport()
        {
            // delete file first if it exists
            if (File.Exists(_outputDataFile))
            {
                try
                {
                    File.Delete(_outputDataFile);
                }
                catch (IOException)
                {
                    // ignore exception
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the tree file as a whole, then trims what the options exclude with whole-table or
        /// filter deletes. Returns false without doing anything when per-record filtering would be
        /// needed: a partial file, selected items only, excluded living people or excluded private
        /// facts.
        /// </summary>
        protected override bool DoQuickExport()
        {
            // quick copy is only possible when the entire file is exported without exclusions
            if (_doEntireFile && (!IncludeOnlySelectedItems) && IncludeLivingPeople && IncludePrivateFacts)
            {
                // Private media can only be dropped file by file. So the copy is used when private
                // media is kept or when no media is exported at all, since the latter case empties
                // the media tables entirely.
                if (IncludePrivateMedia || !IncludeMedia)
                {
                    // The name is read before the source connection is closed. The source file is
                    // closed during the copy and reopened at the end.
                    string sourceFileName = _dataManager.FileName;

                    // close connection
                    _dataManager.NextDB.Storage.TemporaryCloseConnection();

                    // copy the tree file
                    File.Copy(sourceFileName, _outputDataFile);

                    // ensure if FTM wrote original file type as ReadOnly, the user still has ability to edit the new file by removing ReadOnly flag
                    FileInfo info = new FileInfo(_outputDataFile);
                    info.IsReadOnly = false;

                    // reopen file
                    OpenDB(_outputDataFile);

                    // With media included, QuickCopyMedia rewrites media paths and fills
                    // _mediaFilesToZip. Without media, both media tables are emptied and the
                    // stored media counts are reset.
                    if (IncludeMedia)
                        QuickCopyMedia();
                    else
                    {
                        DeleteTableRows(DbMediaFile.Table.TableName, null);
                        DeleteTableRows(DbMediaLink.Table.TableName, null);
                        ResetMediaCounts();
                    }

                    // Tasks are removed together with the tag links that match the shown
                    // LinkTableID filter.
                    if (!IncludeTasks)
                    {
                        DeleteTableRows(DbTask.Table.TableName, null);
                        DeleteTableRows(DbTagLink.Table.TableName, "LinkTableID = 9");
                    }

                    // Excluded publications are all deleted. Included ones lose only the hidden
                    // publications.
                    if (!IncludePublications)
                        DeleteTableRows(DbPublication.Table.TableName, null);
                    else
                        DeleteHiddenPublications();

                    // Only notes whose private column equals 1 are removed. Other notes stay in
                    // the copy.
                    if (!IncludePrivateNotes)
                    {
                        DeleteTableRows(DbNote.Table.TableName, "private = 1");
                    }

                    // Each table count is reduced by one before being stored. For example, a
                    // person table with 251 rows gives _numInds 250, and the same rule applies to
                    // families, sources and media.
                    Int64 count = GetTableCount(DbPerson.Table.TableName, null);
                    _numInds = Convert.ToInt32(count) - 1; // real number of individuals is the count of rows for person table - no need to fetch them to just to add to produce a count

                    count = GetTableCount(DbRelationship.Table.TableName, null);
                    _numFamilies = Convert.ToInt32(count) - 1;

                    count = GetTableCount(DbMasterSource.Table.TableName, null);
                    _numSources = Convert.ToInt32(count) - 1;

                    count = GetTableCount(DbMediaFile.Table.TableName, null);
                    _numMedia = Convert.ToInt32(count) - 1;

                    // Each total is reported once, since no records are processed one by one on
                    // this path.
                    NotifyIncrementedIndividuals();
                    NotifyIncrementedFamilies();
                    NotifyIncrementedSources();
                    NotifyIncrementedMedia();

                    // close new file
                    CloseDB();

                    // open connection
                    _dataManager.NextDB.Storage.OpenTemporaryClosedConnection();

                    // Success is judged only by the output file existing after the copy.
                    return File.Exists(_outputDataFile);
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the storage and data providers on _outputDataFile, and a separate SQLite export
        /// provider on fileName. DoQuickExport passes _outputDataFile, so all three work on the
        /// copied file. The result is only that of the export provider's Open.
        /// </summary>
        protected bool OpenDB(string fileName)
        {
            _dbStorage = DbProviderFactory.Default.CreateStorageProvider(_outputDataFile);
            _dbStorage.Open();

            _dbOutput = DbProviderFactory.Default.CreateDataProvider(_dbStorage, true);

            SQLiteProviderFactory factory = new SQLiteProviderFactory();
            _exporter = factory.CreateDataExportProvider(fileName);
            bool result = _exporter.Open();

            return result;
        }

        /// <summary>
        /// Closes and clears the export provider and the storage, each only if set, so a second
        /// call does nothing. _dbOutput keeps its last value.
        /// </summary>
        protected void CloseDB()
        {
            if (_exporter != null)
            {
                _exporter.Close();
                _exporter = null;
            }

            if (_dbStorage != null)
            {
                _dbStorage.Close();
                _dbStorage = null;
            }
        }

        /// <summary>
        /// Requires OpenDB to have run, because _exporter is null before it and after CloseDB.
        /// Callers here pass a null filter.
        /// </summary>
        protected Int64 GetTableCount(string tableName, string filterExpression)
        {
            Int64 numRecords = _exporter.GetRecordCount(tableName, filterExpression);

            return numRecords;
        }

        /// <summary>
        /// Same precondition as GetTableCount: the rows are removed through the open export
        /// provider.
        /// </summary>
        protected void DeleteTableRows(string tableName, string filterExpression)
        {
            // deletes the rows in specified table that match the filter
            _exporter.DeleteRecords(tableName, filterExpression);
        }

        /// <summary>
        /// Wrapper over the open export provider, used when the media tables have been emptied on
        /// the quick path.
        /// </summary>
        protected void ResetMediaCounts()
        {
            _exporter.ResetMediaCounts();
        }

        /// <summary>
        /// Wrapper over the open export provider, used when publications are kept on the quick
        /// path.
        /// </summary>
        protected void DeleteHiddenPublications()
        {
            _exporter.DeleteHiddenPublications();
        }

        /// <summary>
        /// Makes sure the media directory for the output file exists. Then it has the export
        /// provider turn media paths relative to that directory's name.
        /// </summary>
        private void QuickCopyMedia()
        {
            string mediaDirName = GetMediaDirectory(_outputDataFile);

            if (!Directory.Exists(mediaDirName))
                Directory.CreateDirectory(mediaDirName);

            // Only the directory's Name, its last path segment, is passed on, so stored paths
            // point at a folder beside the tree rather than at an absolute location.
            DirectoryInfo targetDirectory = new DirectoryInfo(mediaDirName);

            // Update all media links to contain relative paths.
            _exporter.MakeMediaRelative(_origMediaDirectory, targetDirectory.Name, ref _mediaFilesToZip);
        }
        /// <summary>
        /// Full export: creates an empty database, estimates the work, copies every kind of record
        /// inside one transaction, indexes the tables, then writes the home person and closes the
        /// file in SaveToFile.
        /// </summary>
        protected override bool DoExport()
        {
            _dbStorage = DbProviderFactory.Default.CreateStorageProvider(_outputDataFile);
            _dbStorage.Create(false, false, 
                true /* set default record ID's to large start number to allow for import operation */, 
                false, true);

            // The data provider must wrap the storage created just above. Every Process method
            // writes through it.
            _dbOutput = DbProviderFactory.Default.CreateDataProvider(_dbStorage, true);            

            // Fills the inherited _people and _relationships collections. This must run before the
            // counts below read them.
            FilterPeopleToProcess();

            // The estimate only drives progress. For example, 10 media, 20 sources, 100 people and
            // 40 relationships give 10 + 20 + 500 + 120 = 650 records.
            int recordsToProcess = 0;
            int mediaCount = 0;
            int numPeople = _people != null ? _people.Count : 0;
            int numRelationships = _relationships != null ? _relationships.Count : 0;
            if (IncludeMedia)
                mediaCount = _dbFrom.DbMediaFileManager.ObjectsCount;
            int sourcesCount = _dbFrom.DbMasterSourceManager.ObjectsCount;
            // we're guessing that for each person, there are a minimum of five facts per person
            // and for each relationship, a minimum of three facts
            recordsToProcess = mediaCount + sourcesCount + (5 * numPeople) + (3 * numRelationships);
            NotifyPreProcessCompleted(recordsToProcess);

            // A fresh queue is used for each export. ProcessPeople and ProcessRelationships fill
            // it, and ProcessFacts drains it.
            _factsToRetrieve = new HashSet<FactRetrieveKey>();

            // Importing is switched on only for the duration of the bulk copy and switched off
            // after the commit.
            _dbOutput.Importing = true;
            using (IDQTransaction transaction = _dbOutput.BeginTransaction())
            {
                // Order matters. ProcessPeople and ProcessRelationships queue facts and fill
                // _listPeoplePrivate before ProcessFacts. ProcessFacts fills the fact and place
                // lists for ProcessPlaces, ProcessSources and ProcessMedia. ProcessSources fills
                // the citation sets for ProcessWebLinks and ProcessMedia.
                ProcessCategories();
                ProcessNotes();
                ProcessPeople();
                NotifyPhaseCompleted();
                ProcessRelationships();
                NotifyPhaseCompleted();
                if (IncludeTasks)
                    ProcessTasks();
                if (IncludePublications)
                    ProcessPublications();
                // The progress total is replaced once _factsCount is known. For example, 20
                // sources, 10 media, 100 people, 40 relationships and 600 facts give 770.
                NotifyRecordsToProcessUpdated(sourcesCount + mediaCount + numPeople + numRelationships + _factsCount);
                ProcessFactTypes();
                ProcessFacts();
                // The queue is cleared as soon as every queued fact has been copied.
                _factsToRetrieve.Clear();
                ProcessPlaces();
                ProcessSources();
                NotifyPhaseCompleted();
                ProcessWebLinks();
                if (IncludeMedia)
                {
                    ProcessMedia();
                    NotifyPhaseCompleted();
                }
                ProcessSettings();
                ProcessPersonGroups();

                transaction.Commit();
            }
            _dbOutput.Importing = false;

            // index the tables in their entirety once
            _dbStorage.IndexTables();

            return SaveToFile();
        }
        protected override void DoCleanup(bool success)
        {
        }

        /// <summary>
        /// If the export was not cancelled and NewHomePerson was among the exported people, it
        /// overwrites the HomePerson setting that ProcessSettings wrote, and any exception is
        /// swallowed. The storage is then closed in every case, and the method returns true.
        /// </summary>
        private bool SaveToFile()
        {
            if (!IsCancelling && _newHomePersonIsValid)
            {
                // Export should set HomePerson to exact previous Id value
                if (_dbOutput != null)
                {
                    try
                    {
                        IDbSetting setting = _dbOutput.DbSettingsManager.Get("HomePerson");
                        if (setting != null)
                        {
                            setting.IntValue = this.NewHomePerson;
                            setting.Save();
                        }
                    }
                    catch
                    {
                    }

                }
            }

            // close storage
            _dbStorage.Close();
            _dbStorage = null;

            return true;
        }

        private void _analyzer_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        #region Model Data retrieval

        /// <summary>
        /// Copies every fact type from the source, skipping IDs already in the output so that each
        /// type is inserted at most once.
        /// </summary>
        private void ProcessFactTypes()
        {
            IEnumerable<IDbFactType> factTypes = _dbFrom.DbFactTypeManager.EnumerateAllObjects();
            foreach (IDbFactType factType in factTypes)
            {
                if (!_dbOutput.DbFactTypeManager.ContainsObject(factType.ID))
                    _dbOutput.DbFactTypeManager.InsertObject(factType.Data);
            }
        }

        /// <summary>
        /// Reads the source person from _people, so the ID must be a key there. A factType above
        /// zero returns only that type; zero or below returns all of the person's facts.
        /// </summary>
        private IEnumerable<IDbFact> GetFactsForPerson(int personId, int factType)
        {
            IDbPerson person = _people[personId];
            if (factType > 0)
                return person.GetFacts(factType);
            else
                return person.Facts;
        }

        /// <summary>
        /// Copies the facts queued in _factsToRetrieve. A private fact that is excluded is replaced
        /// as preferred fact by a public fact of the same type where one exists, and it is dropped,
        /// except for a person's name fact, which is written with masked text. Most inserts run on
        /// background tasks.
        /// </summary>
        private void ProcessFacts()
        {
            if (_listFactIsUsed == null)
                _listFactIsUsed = new List<int>(_factsCount);

            if (IncludeOnlySelectedItems)
                _listPlacesUsed = new List<int>(_factsCount);

            // Pending background inserts. They are awaited before any read of the output fact
            // table, and once more at the end.
            List<Task> tasks = new List<Task>();

            if (_factsToRetrieve != null)
            {
                IDbPerson person = null;
                int personTableId = NextDbPersonMetaData.Table.LinkTableID;

                foreach (FactRetrieveKey key in _factsToRetrieve)
                {
                    IEnumerable<IDbFact> facts = null;
                    // Person keys go through GetFactsForPerson, where a fact type of 0 returns all
                    // facts. Relationship keys always return all of the relationship's facts.
                    if (key.SourceType == FactSourceType.Person)
                        facts = GetFactsForPerson(key.SourceId, key.FactType);
                    else if (key.SourceType == FactSourceType.Relationship)
                        facts = _relationships[key.SourceId].Facts;

                    foreach (IDbFact fact in facts)
                    {
                        if (IsCancelling)
                            break;

                        // Progress advances for every fact examined, including those later
                        // skipped.
                        NotifyIncrementRecordsProcessed();

                        // Marks a private name fact that is still written, with its text replaced.
                        bool mostRecentFactIsBirthOrNameOrDeath = false;
                        // This branch handles only private facts when private facts are excluded.
                        // Other facts go straight to the owner filter below.
                        if (!IncludePrivateFacts && fact.Private)
                        {
                            IDbFact anotherFact = null;
                            // Only relationship facts whose fact type has the 512 bit set in
                            // FactClass take this branch, which updates the partners' preferred
                            // facts rather than the relationship's.
                            if (fact.LinkedDataObject is IDbRelationship
                                && (fact.FactType.FactClass & 512) == 512)
                            {
                                // The relationship and people are read from the output database,
                                // because those are the records whose preferred facts must change.
                                IDbRelationship rel = _dbOutput.DbRelationshipManager.Get(fact.LinkId);
                                if (rel != null)
                                {
                                    anotherFact = GetAnotherFact(rel, fact);

                                    List<IDbPerson> people = new List<IDbPerson>();
                                    if (rel.Person1ID > 0)
                                        people.Add(_dbOutput.DbPersonManager.Get(rel.Person1ID));
                                    if (rel.Person2ID > 0)
                                        people.Add(_dbOutput.DbPersonManager.Get(rel.Person2ID));

                                    // For each partner whose preferred fact of this type is the
                                    // private one, the first public fact of the same type becomes
                                    // preferred, or the preference is cleared when there is none.
                                    foreach (IDbPerson relPerson in people)
                                    {
                                        if (relPerson.GetFactPreferred(fact.FactTypeId) != null
                                            && relPerson.GetFactPreferred(fact.FactTypeId).ID == fact.ID)
                                        {
                                            if (anotherFact != null)
                                                relPerson.SetFactPreferred(anotherFact);
                                            else
                                            {
                                                relPerson.ClearFactPreferred(fact.FactTypeId);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Every other private fact is treated as belonging to a person in
                                // the output database. GetAnotherFact returns null when no such
                                // person exists.
                                person = _dbOutput.DbPersonManager.Get(fact.LinkId);
                                anotherFact = GetAnotherFact(person, fact);
                                if (person != null)
                                {
                                    if (fact.TableId == personTableId)
                                    {
                                        if (fact.FactTypeId == FactTypeID.Birth 
                                                || fact.FactTypeId == FactTypeID.Name 
                                                || fact.FactTypeId == FactTypeID.Marriage 
                                                || fact.FactTypeId == FactTypeID.Sex
                                                || fact.FactTypeId == FactTypeID.Death
                                        )
                                        {
                                            // The preferred slot is replaced only when this fact
                                            // is the person's current birth, death, marriage or
                                            // sex fact.
                                            if (fact.ID == person.BirthFactId 
                                                || fact.ID == person.DeathFactId 
                                                || fact.ID == person.MarriageFactId
                                                || fact.ID == person.SexFactId
                                            )
                                            {
                                                if (anotherFact != null)
                                                    person.SetFactPreferred(anotherFact);
                                                else
                                                    person.ClearFactPreferred(fact.FactTypeId);
                                            }
                                        }
                                    }
                                }
                            }

                            // The replacement is flagged as preferred on the source copy, then
                            // again on the output copy once pending inserts have finished. If it
                            // has not been inserted yet, Get returns null and the output copy is
                            // left unchanged.
                            if (anotherFact != null)
                            {
                                anotherFact.IsPreferred = true;

                                // wait until any previous async operations complete before perfoming the next operation,
                                // so as to not overrun sqlite saving of data
                                if (tasks.Count > 0)
                                {
                                    Task.WaitAll(tasks.ToArray());
                                    tasks.Clear();
                                }

                                // Reads the replacement from the output database, which is why the
                                // pending tasks had to finish first.
                                anotherFact = _dbOutput.DbFactManager.Get(anotherFact.ID);
                                if (anotherFact != null)
                                    anotherFact.IsPreferred = true;
                            }

                            // Private facts stop here unless the fact is the name fact of the
                            // person just looked up. That name fact is kept, with masked text.
                            if (person == null || fact.ID != person.NameFactId)
                                continue;

                            mostRecentFactIsBirthOrNameOrDeath = true;
                        }

                        // A fact passes when the whole file is exported or when its owner was
                        // exported. Facts owned by tables other than person and relationship
                        // always pass.
                        if (_doEntireFile
                            || ((fact.TableId != NextDbPersonMetaData.Table.LinkTableID || _people.ContainsKey(fact.LinkId))
                                && (fact.TableId != NextDbRelationshipMetaData.Table.LinkTableID || _relationships.ContainsKey(fact.LinkId))))
                        {
                            object[] factData = fact.Data;

                            if (mostRecentFactIsBirthOrNameOrDeath)
                            {
                                // The element at index 8 of the fact data is replaced with the
                                // literal "Private//". The masked fact is inserted synchronously
                                // because it is made preferred right away.
                                factData[8] = "Private//";
                                IDbFact newFact = _dbOutput.DbFactManager.InsertObject(factData);
                                person.SetFactPreferred(newFact);
                            }
                            else
                                // performance improvement to take advantage of multithreads for long-running individual fact value processing
                                tasks.Add(
                                Task.Factory.StartNew(() => _dbOutput.DbFactManager.InsertObject(factData)));

                            // The ID is recorded even though its insert may still be running.
                            // Every reader of this list runs after the final wait below.
                            _listFactIsUsed.Add(fact.ID);

                            if (IncludeOnlySelectedItems)
                            {
                                // List.Contains keeps each place ID once, at the cost of a linear
                                // scan per fact.
                                if (!_listPlacesUsed.Contains(fact.PlaceID))
                                    _listPlacesUsed.Add(fact.PlaceID);
                            }
                        }
                    }
                }

                // All background inserts must finish before places, sources and media are copied
                // and before the transaction commits.
                if (tasks.Count > 0)
                {
                    Task.WaitAll(tasks.ToArray());
                    tasks.Clear();
                }
            }
        }

        /// <summary>
        /// Searches the source database for the first fact of the same type on the same record that
        /// has a different ID and is not private. For example, if a person has private birth 7 and
        /// public birth 9, it returns 9. It returns null when factContainer is null or no such fact
        /// exists.
        /// </summary>
        private IDbFact GetAnotherFact(IDbDataObject factContainer, IDbFact fact)
        {
            IDbFact anotherFact = null;
            IList<IDbFact> facts;
            if (factContainer != null)
            {
                facts = _dbFrom.DbFactManager.GetFacts(factContainer, fact.FactTypeId);
                if (facts != null && facts.Count > 0)
                {
                    foreach (IDbFact aFact in facts)
                    {
                        if (aFact.ID != fact.ID && !aFact.Private)
                        {
                            anotherFact = _dbFrom.DbFactManager.Get(aFact.ID);
                            break;
                        }
                    }
                }
            }

            return anotherFact;
        }

        /// <summary>
        /// Buffers every publication before inserting, so the source enumerator is disposed before
        /// any write. Cancelling stops the copy part way through.
        /// </summary>
        private void ProcessPublications()
        {
            IList<IDbPublication> publications = new List<IDbPublication>();
            using (var publicationsIterator = _dbFrom.DbPublicationManager.EnumerateAllObjects().GetEnumerator())
            {
                while (publicationsIterator.MoveNext())
                {
                    publications.Add(publicationsIterator.Current);
                }
            }
            if (publications != null)
            {
                foreach (IDbPublication publication in publications)
                {
                    if (IsCancelling)
                        return;

                    _dbOutput.DbPublicationManager.InsertObject(publication.Data);
                }
            }
        }

        /// <summary>
        /// Copies web links after buffering them. In selected-items mode, a person link is kept
        /// only for an exported person and a citation link only for a citation in
        /// _listCitationsUsed. Links of any other table are always kept.
        /// </summary>
        private void ProcessWebLinks()
        {
            IList<IDbWebLink> weblinks = new List<IDbWebLink>();
            using (var weblinksIterator = _dbFrom.DbWebLinkManager.EnumerateAllObjects().GetEnumerator())
            {
                while (weblinksIterator.MoveNext())
                {
                    weblinks.Add(weblinksIterator.Current);
                }
            }
            foreach (IDbWebLink weblink in weblinks)
            {
                if (IsCancelling)
                    return;

                if (!this.IncludeOnlySelectedItems
                    || ((weblink.TableId != NextDbPersonMetaData.Table.LinkTableID || _people.ContainsKey(weblink.LinkId))
                        && (weblink.TableId != NextDbSourceMetaData.Table.LinkTableID || _listCitationsUsed.ContainsKey(weblink.LinkId))))
                    _dbOutput.DbWebLinkManager.InsertObject(weblink.Data);
            }
        }

        /// <summary>
        /// Only the HomePerson setting is copied. In selected-items mode it is copied only when
        /// that person was exported. The existing output setting is updated, or a new one is
        /// inserted, and any failure is swallowed.
        /// </summary>
        private void ProcessSettings()
        {
            int homePerson = 0;
            IList<IDbSetting> settings = new List<IDbSetting>();
            using (var settingsIterator = _dbFrom.DbSettingsManager.EnumerateAllObjects().GetEnumerator())
            {
                while (settingsIterator.MoveNext())
                {
                    settings.Add(settingsIterator.Current);
                }
            }
            foreach (IDbSetting setting in settings)
            {
                if (IsCancelling)
                    break;

                if (IncludeOnlySelectedItems)
                {
                    if (setting.Name == "HomePerson" && _people.ContainsKey(setting.IntValue))
                    {
                        homePerson = setting.IntValue;
                        break;
                    }
                }
                else if (setting.Name == "HomePerson")
                {
                    homePerson = setting.IntValue;
                    break;
                }
            }

            // On export the home person should be set to exactly what the old tree had
            try
            {
                // A home person of 0 writes nothing, so the output keeps whatever HomePerson
                // setting it already has.
                if (homePerson > 0)
                {

                    // first try to set the home person in an existing setting
                    bool homePersonIsSet = false;
                    IDbSetting setting = _dbOutput.DbSettingsManager.Get("HomePerson");
                    if (setting != null)
                    {
                        homePersonIsSet = true;
                        setting.IntValue = homePerson;
                        setting.Save();
                    }

                    // if that fails, try to create the setting and assign the value
                    if (!homePersonIsSet)
                    {
                        // Index 2 of the new setting data is set to the person ID after MakeData
                        // builds the array.
                        object[] settingData = NextDbSetting.MakeData(homePerson, "HomePerson");
                        settingData[2] = homePerson;

                        _dbOutput.DbSettingsManager.InsertObject(settingData);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Entire-file exports copy every task. Otherwise the export copies each exported person's
        /// tasks, plus tasks linked to no record unless only selected items are exported. Task tag
        /// links follow the tasks, limited to copied task IDs in partial exports.
        /// </summary>
        private void ProcessTasks()
        {
            List<IDbTask> tasks = null;
            if (_doEntireFile)
            {
                tasks = new List<IDbTask>();
                using (IEnumerator<IDbTask> iter = _dbFrom.DbTaskManager.EnumerateAllObjects().GetEnumerator())
                {
                    while (iter.MoveNext())
                    {
                        tasks.Add(iter.Current);
                    }
                }
            }
            else
            {
                tasks = new List<IDbTask>();
                foreach (IDbPerson person in _people.Values)
                {
                    IEnumerable<IDbTask> temp = _dbFrom.DbTaskManager.GetTasks(person);
                    tasks.AddRange(temp);
                }

                // also include tasks that are not assigned to any record
                if (!IncludeOnlySelectedItems)
                {
                    IEnumerable<IDbTask> unlinkedTasks = _dbFrom.DbTaskManager.GetUnlinkedTasks();
                    tasks.AddRange(unlinkedTasks);
                }
            }


            if (tasks != null && tasks.Count > 0)
            {
                List<int> taskIds = new List<int>();
                foreach (IDbTask task in tasks)
                {
                    // Null entries are skipped, and in a partial export their IDs are not added to
                    // the tag-link filter.
                    if (task != null)
                    {
                        _dbOutput.DbTaskManager.InsertObject(task.Data);
                        if (!_doEntireFile)
                            taskIds.Add(task.ID);
                    }
                }

                // now save the tag links
                using (var iter = _dbFrom.DbTagLinkManager.EnumerateAllObjects().GetEnumerator())
                {
                    while (iter.MoveNext())
                    {
                        if (iter.Current.TableId == NextDbTaskMetaData.Table.LinkTableID)
                        {
                            if (!_doEntireFile)
                            {
                                // if not a full export, don't store the tag link unless it's
                                // linked to an existing task
                                int taskId = iter.Current.LinkId;
                                // A partial export keeps a task tag link only when its task was
                                // copied above.
                                if (!taskIds.Contains(taskId))
                                    continue;
                            }

                            _dbOutput.DbTagLinkManager.InsertDataObject(iter.Current.Data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every category tag, skipping IDs the output already holds.
        /// </summary>
        private void ProcessCategories()
        {
            IEnumerable<IDbTag> categories = _dbFrom.DbTagManager.EnumerateAllObjects();
            foreach (IDbTag category in categories)
            {
                if (!_dbOutput.DbTagManager.ContainsObject(category.ID))
                    _dbOutput.DbTagManager.InsertObject(category.Data);
            }
        }

        /// <summary>
        /// Copies all places, or in selected-items mode only those that ProcessFacts recorded, so
        /// it must run after ProcessFacts.
        /// </summary>
        private void ProcessPlaces()
        {
            IEnumerable<IDbPlace> places = _dbFrom.DbPlaceManager.EnumerateAllObjects();
            foreach (IDbPlace place in places)
            {
                if (IncludeOnlySelectedItems && !_listPlacesUsed.Contains(place.ID))
                    continue;

                _dbOutput.DbPlaceManager.InsertObject(place.Data);
            }
        }

        /// <summary>
        /// A partial export gathers notes attached to exported people, their facts, their
        /// relationships and those relationships' facts. Union drops repeats. The whole file takes
        /// every note.
        /// </summary>
        private void ProcessNotes()
        {
            IEnumerable<IDbNote> notes;
            if (!_doEntireFile)
            {
                notes = _people.Values.SelectMany(p => p.Notes).Union(
                            _people.Values.SelectMany(p => p.Facts).SelectMany(f => _dbFrom.DbNoteManager.GetNotes(f))).Union(
                            _people.Values.SelectMany(p => p.Relationships).SelectMany(r => _dbFrom.DbNoteManager.GetNotes(r))).Union(
                            _people.Values.SelectMany(p => p.Relationships).SelectMany(r => r.Facts).SelectMany(rf => _dbFrom.DbNoteManager.GetNotes(rf)));
            }
            else
            {
                notes = _dbFrom.DbNoteManager.EnumerateAllObjects();
            }
            // The query is lazy. Private notes are filtered out unless included, and TakeWhile
            // stops the copy at the first note after cancellation.
            notes = notes.Where(n => IncludePrivateNotes || !n.Private).TakeWhile(note => !IsCancelling);
            foreach (IDbNote note in notes)
            {
                _dbOutput.DbNoteManager.InsertObject(note.Data);
            }
        }

        /// <summary>
        /// Copies each person in _people. When living people are excluded, a living person keeps
        /// only a masked name fact and any sex fact, and is added to _listPeoplePrivate. The method
        /// also queues facts for ProcessFacts, sets _factsCount and drops references to
        /// relationships that are not exported.
        /// </summary>
        private void ProcessPeople()
        {
            if (_people == null)
            {
                return;
            }

            IDbPerson person;
            IDbFact nameFact = null;
            IPersonName parsedName = null;
            // Parse failures are handled by an empty handler.
            NameAuthority nam = new NameAuthority();

            nam.ParseFailure += (source, e) =>
            {}
            ;
            Dictionary<int, IDbPerson> livingPeople = new Dictionary<int, IDbPerson>();
            Dictionary<int, IDbFact> marrFacts = new Dictionary<int, IDbFact>();
            // When living people are excluded, this collects them and every marriage fact of their
            // relationships, keyed by ID so each fact is stored once.
            if (!IncludeLivingPeople)
            {
                foreach (IDbPerson p in _people.Values)
                {
                    if (p.IsLiving(true))
                    {
                        livingPeople.Add(p.ID, p);
                        foreach (IDbRelationship rel in p.Relationships)
                        {
                            foreach (IDbFact mFact in rel.GetFacts(FactTypeID.Marriage))
                            {
                                if (!marrFacts.ContainsKey(mFact.ID))
                                {
                                    marrFacts.Add(mFact.ID, mFact);
                                }
                            }
                        }
                    }
                }
            }

            // Cache Optimization
            if (IncludeLivingPeople)
                _factsCount = _dataManager.NextDB.DbFactManager.GetFactCountAssociatedWithPersons(_people.Keys.ToList());
            else
            {
                // Anti-join that keeps the IDs with no living match. For example, people {1, 2, 3}
                // with living {2} gives {1, 3}, so only non-living people's facts are counted.
                var measureOnlyPeople = from personId in _people.Keys
                                    join livingPersonId in livingPeople.Keys
                                        on personId equals livingPersonId into personsGroup
                                    where !personsGroup.Any()
                                    select personId;
                _factsCount = _dataManager.NextDB.DbFactManager.GetFactCountAssociatedWithPersons(measureOnlyPeople.ToList());                
            }

            foreach (IDbPerson p in _people.Values)
            {
                if (_isCancelling)
                    return;

                // A value of -1 means the stored ID is left as is. A value of 0 clears a reference
                // to a relationship outside the export.
                int preferredChildRelationshipID = -1;
                int preferredRelationshipID = -1;
                if (!_doEntireFile && p.PreferredChildRelationshipId > 0 
                    && p.PreferredChildRelationship != null 
                    && (!_relationships.ContainsKey(p.PreferredChildRelationship.RelationshipId)))
                {
                    preferredChildRelationshipID = 0;
                }

                if (!_doEntireFile 
                    && (p.PreferredRelationshipId > 0 && !_relationships.ContainsKey(p.PreferredRelationshipId)))
                {
                    preferredRelationshipID = 0;
                }
                bool nameIsEncoded;
                // A masked person queues only the sex fact, and counts it, while the preferred
                // name fact is copied separately below. Any other person queues all facts with
                // fact type 0.
                if (!IncludeLivingPeople && livingPeople.ContainsKey(p.ID))
                {
                    nameIsEncoded = true;
                    nameFact = p.GetFactPreferred(FactTypeID.Name);
                    if (p.GetFactPreferred(FactTypeID.Sex) != null)
                    {
                        _factsCount++;
                        _factsToRetrieve.Add(new FactRetrieveKey(FactSourceType.Person,p.ID, FactTypeID.Sex));
                    }
                }
                else
                {
                    nameIsEncoded = false;
                    _factsToRetrieve.Add(new FactRetrieveKey(FactSourceType.Person, p.ID, 0));
                }

                bool mustUpdate = false;
                person = null;
                object[] personData = p.Data;

                // clear out all references to media
                if (!IncludeMedia)
                {
                    // Index 19 is cleared. The two masks on index 20 leave 0 whatever its value:
                    // 0x00030002 becomes 0x00030000, then 0.
                    personData[19] = null;
                    personData[20] = (0x7FFF0000 & ((Int32)personData[20])) | 0;	// MediaCount = 0;
                    personData[20] = (0x0000FFFF & ((Int32)personData[20])) | 0; // PrimaryURLCount = 0;
                }
                
                // The inserted record is the output copy. Every later change in this loop goes to
                // it and is saved only when mustUpdate is set.
                person = _dbOutput.DbPersonManager.InsertObject(personData);

                // check if new home person ID is valid
                if (!_newHomePersonIsValid && this.NewHomePerson > 0)
                    if (this.NewHomePerson == p.ID)
                        _newHomePersonIsValid = true;

                // Stores the cleared child relationship reference when the preferred child
                // relationship was not exported.
                if (preferredChildRelationshipID > -1)
                {
                    person.PreferredChildRelationshipId = preferredChildRelationshipID;
                    mustUpdate = true;
                }

                if (preferredRelationshipID > -1)
                {
                    // When the preferred relationship is dropped, its marriage fact also stops
                    // being preferred.
                    if (preferredRelationshipID == 0)
                        person.ClearFactPreferred(FactTypeID.Marriage);

                    person.PreferredRelationshipId = preferredRelationshipID;
                    mustUpdate = true;
                }

                if (nameIsEncoded)
                {
                    // Copies the name fact and keeps the parsed family name, but replaces the
                    // given name with GlobalStrings.LivingGivenName. The fact is then saved and
                    // made preferred, and the birth, death and marriage preferences are cleared.
                    nameFact = _dbOutput.DbFactManager.InsertObject(nameFact.Data); // copy the living name fact upon creating
                    parsedName = nam.ParseName(nameFact.Text);
                    nameFact.Text
                        = new TaldaTor.Shared.PersonName(
                              GlobalStrings.LivingGivenName, parsedName.FamilyName, null
                          ).Text;
                    nameFact.Save(); // important to save every time for text change
                    person.SetFactPreferred(nameFact);

                    if (person.BirthFactId > 0)
                        person.ClearFactPreferred(FactTypeID.Birth);
                    if (person.DeathFactId > 0)
                        person.ClearFactPreferred(FactTypeID.Death);
                    if (person.MarriageFactId > 0)
                        person.ClearFactPreferred(FactTypeID.Marriage);

                    mustUpdate = true;

                    // ProcessRelationships reads this list to withhold facts from relationships
                    // that involve this person.
                    _listPeoplePrivate.Add(p.ID);
                }
                else
                {
                    // A person who is not masked still loses a preferred marriage fact that
                    // belongs to a relationship with a living person.
                    if (marrFacts.ContainsKey(p.MarriageFactId))
                    {
                        person.ClearFactPreferred(FactTypeID.Marriage);
                        mustUpdate = true;
                    }
                }
                if (mustUpdate)
                {
                    person.Save();
                }

                NotifyIncrementedIndividuals();
                NotifyIncrementRecordsProcessed();
            }
        }

        /// <summary>
        /// Inserts every relationship in _relationships. Facts are queued only for non-private
        /// relationships whose partners are not masked. In partial exports, a partner outside
        /// _people is unlinked. Child links are then copied for exported relationships.
        /// </summary>
        private void ProcessRelationships()
        {
            if (_relationships != null)
            {
                IDbRelationship newRel;
                bool person1ExportsAsLiving;
                bool person2ExportsAsLiving;

                foreach (IDbRelationship rel in _relationships.Values)
                {
                    if (_isCancelling)
                        break;

                    // facts are only exported for relationships that are not private and have no private people
                    if (!rel.Private
                            && (rel.Person1ID == 0 || !_listPeoplePrivate.Contains(rel.Person1ID))
                            && (rel.Person2ID == 0 || !_listPeoplePrivate.Contains(rel.Person2ID)))
                    {
                        // The fact total grows by this relationship's fact count so that the
                        // progress total set in DoExport includes it.
                        _factsCount += _dataManager.NextDB.DbFactManager.GetFactIDs(rel).Count;
                        _factsToRetrieve.Add(new FactRetrieveKey(FactSourceType.Relationship, rel.ID, 0));
                    }

                    newRel = _dbOutput.DbRelationshipManager.InsertObject(rel.Data);

                    if (!_doEntireFile)
                    {
                        // A missing partner (ID 0) counts as present. For example, Person1ID 0
                        // with Person2ID 5 outside _people leaves only person 2 to unlink.
                        person1ExportsAsLiving = (rel.Person1ID > 0 ? _people.ContainsKey(rel.Person1ID) : true);
                        person2ExportsAsLiving = (rel.Person2ID > 0 ? _people.ContainsKey(rel.Person2ID) : true);

                        // With neither partner exported, the inserted record is left as it is and
                        // is not counted in progress.
                        if (!person1ExportsAsLiving && !person2ExportsAsLiving)
                            continue;

                        if (!person1ExportsAsLiving)
                        {
                            // person 1 not selected, so remove reference to them
                            newRel.Person1ID = 0;
                            newRel.Save();
                        }
                        else if (!person2ExportsAsLiving)
                        {
                            // person 2 not selected, so remove reference to them
                            newRel.Person2ID = 0;
                            newRel.Save();
                        }
                    }

                    NotifyIncrementedFamilies();
                    NotifyIncrementRecordsProcessed();
                }
            }

            // Child links come from the inherited _listChildren. In partial exports, only those
            // whose relationship was exported are copied.
            if (_listChildren != null)
            {
                foreach (IDbChildRelationship child in _listChildren)
                {
                    if (_isCancelling)
                        return;

                    if (_doEntireFile || _relationships.ContainsKey(child.RelationshipId))
                        _dbOutput.DbChildRelationshipManager.InsertObject(child.Data);
                }
            }
        }

        /// <summary>
        /// Person groups are copied only with _include2017Features, an entire-file export and
        /// living people included. Each group is inserted and checked, then its members are added
        /// one by one.
        /// </summary>
        private void ProcessPersonGroups()
        {
            if (_include2017Features && _doEntireFile && this.IncludeLivingPeople)
            {
                foreach (IDbDataObject personGroup in _dbFrom.DbPersonGroupManager.EnumerateAllObjects())
                {
                    this._dbOutput.DbPersonGroupManager.InsertObject(personGroup.Data);
                    this._dbOutput.DbPersonGroupManager.CheckGroup(personGroup.ID);
                    foreach (long personId in this._dbFrom.DbPersonGroupManager.GetPersonsForGroup(personGroup.ID))
                    {
                        this._dbOutput.DbPersonGroupManager.AddPersonToGroup(personGroup.ID, personId);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the source chain in dependency order. Citation links to written facts give
        /// citation IDs, citations give master source IDs, and master sources give repository IDs.
        /// Each stage filters the next in selected-items mode, so facts must already be processed.
        /// </summary>
        private void ProcessSources()
        {
            List<int> repositories = null;
            IList<IDbSourceLink> sourceLinks = new List<IDbSourceLink>();
            using (var sourceLinkIterator = _dbFrom.DbCitationLinkManager.EnumerateAllObjects().GetEnumerator())
            {
                while (sourceLinkIterator.MoveNext())
                {
                    sourceLinks.Add(sourceLinkIterator.Current);
                }
            }
            // The filter collections exist only in selected-items mode and are read only under
            // that same flag.
            if (IncludeOnlySelectedItems)
            {
                repositories = new List<int>(sourceLinks.Count);
                _listMasterSourcesUsed = new List<int>(sourceLinks.Count);
                _listCitationsUsed = new Dictionary<int, int>(sourceLinks.Count);
            }

            foreach (IDbSourceLink sourceLink in sourceLinks)
            {
                // Unless the whole file with living people is exported, a link is kept only when
                // its LinkId is a written fact ID.
                if ((_doEntireFile && this.IncludeLivingPeople) || _listFactIsUsed.Contains(sourceLink.LinkId))
                {
                    if (IncludeOnlySelectedItems && !_listCitationsUsed.ContainsKey(sourceLink.SourceID))
                        _listCitationsUsed.Add(sourceLink.SourceID, sourceLink.SourceID);

                    _dbOutput.DbCitationLinkManager.InsertObject(sourceLink.Data);
                }
            }
            // The buffered lists are cleared after each stage to release the source records early.
            sourceLinks.Clear();

            IList<IDbSource> citations = new List<IDbSource>();
            using (var citationIterator = _dbFrom.DbCitationManager.EnumerateAllObjects().GetEnumerator())
            {
                while (citationIterator.MoveNext())
                {
                    citations.Add(citationIterator.Current);
                }
            }
            foreach (IDbSource citation in citations)
            {
                if (IncludeOnlySelectedItems && !_listCitationsUsed.ContainsKey(citation.ID))
                    continue;

                if (IncludeOnlySelectedItems && !_listMasterSourcesUsed.Contains(citation.MasterSourceID))
                    _listMasterSourcesUsed.Add(citation.MasterSourceID);

                _dbOutput.DbCitationManager.InsertObject(citation.Data);
            }
            citations.Clear();

            IList<IDbMasterSource> masterSources = new List<IDbMasterSource>();
            using (var masterSourceIterator = _dbFrom.DbMasterSourceManager.EnumerateAllObjects().GetEnumerator())
            {
                while (masterSourceIterator.MoveNext())
                {
                    masterSources.Add(masterSourceIterator.Current);
                }
            }
            foreach (IDbMasterSource masterSource in masterSources)
            {
                if (IncludeOnlySelectedItems && !_listMasterSourcesUsed.Contains(masterSource.ID))
                    continue;

                if (IncludeOnlySelectedItems && !repositories.Contains(masterSource.RepositoryID))
                    repositories.Add(masterSource.RepositoryID);

                _dbOutput.DbMasterSourceManager.InsertObject(masterSource.Data);

                NotifyIncrementedSources();
                NotifyIncrementRecordsProcessed();
            }
            masterSources.Clear();

            IList<IDbRepository> repses = new List<IDbRepository>();
            using (var repositoryLinkIterator = _dbFrom.DbRepositoryManager.EnumerateAllObjects().GetEnumerator())
            {
                while (repositoryLinkIterator.MoveNext())
                {
                    repses.Add(repositoryLinkIterator.Current);
                }
            }
            foreach (IDbRepository repository in repses)
            {
                if (IncludeOnlySelectedItems && !repositories.Contains(repository.ID))
                    continue;

                _dbOutput.DbRepositoryManager.InsertObject(repository.Data);
            }
            repses.Clear();
        }

        /// <summary>
        /// Copies media links, media tag links and media records, leaving out private media and
        /// links to records that were not exported. It also fills _mediaFilesToZip with original
        /// file paths keyed by their path inside the media folder.
        /// </summary>
        private void ProcessMedia()
        {
            if (!IncludeMedia)
                return;

            List<int> privateMedia = new List<int>();
            IList<IDbMediaFile> mediaFiles = new List<IDbMediaFile>();
            using (IEnumerator<IDbMediaFile> mediaFilesIterator = _dbFrom.DbMediaFileManager.EnumerateAllObjects().GetEnumerator())
            {
                while (mediaFilesIterator.MoveNext())
                {
                    mediaFiles.Add(mediaFilesIterator.Current);
                }
            }
            if (!IncludePrivateMedia)
            {
                privateMedia.AddRange(from media in mediaFiles
                        where media.IsPrivate
                        select media.ID);
            }

            IList<IDbMediaLink> mediaLinks = new List<IDbMediaLink>();
            using (var mediaLinkIterator = _dbFrom.DbMediaLinkManager.EnumerateAllObjects().GetEnumerator())
            {
                while (mediaLinkIterator.MoveNext())
                {
                    mediaLinks.Add(mediaLinkIterator.Current);
                }
            }

            Dictionary<int, int> usedMediaFileIds = new Dictionary<int, int>();
            foreach (IDbMediaLink mediaLink in mediaLinks)
            {
                // This filter applies unless the whole file with living people is exported. It
                // drops links to persons, relationships or facts that were not exported and, in
                // selected-items mode, links to unused citations or master sources.
                if ((!_doEntireFile || !IncludeLivingPeople) && ((mediaLink.TableId == NextDbPersonMetaData.Table.LinkTableID && !_people.ContainsKey(mediaLink.LinkId))
                    || (mediaLink.TableId == NextDbRelationshipMetaData.Table.LinkTableID && !_relationships.ContainsKey(mediaLink.LinkId))
                    || ((mediaLink.TableId == NextDbFactMetaData.Table.LinkTableID && (!_listFactIsUsed.Contains(mediaLink.LinkId))))
                    || ((IncludeOnlySelectedItems && mediaLink.TableId == NextDbSourceMetaData.Table.LinkTableID) && !_listCitationsUsed.ContainsKey(mediaLink.LinkId))
                    || ((IncludeOnlySelectedItems && mediaLink.TableId == NextDbMasterSourceMetaData.Table.LinkTableID)) && !_listMasterSourcesUsed.Contains(mediaLink.LinkId)
                    ))
                    continue;

                // A link to private media is dropped. If that media was a person's preferred media
                // in the output, the reference is reset to 0 there.
                if (!IncludePrivateMedia && privateMedia.Contains(mediaLink.MediaFileID))
                {
                    if (mediaLink.TableId == NextDbPersonMetaData.Table.LinkTableID)
                    {
                        IDbPerson linkedPerson = _dbOutput.DbPersonManager.Get(mediaLink.LinkId);
                        if (linkedPerson != null && linkedPerson.PreferredMediaFileId == mediaLink.MediaFileID)
                        {
                            linkedPerson.PreferredMediaFileId = 0;
                            linkedPerson.Save();
                        }
                    }
                    continue;
                }

                // Used as a set of media file IDs that have at least one kept link.
                if (!usedMediaFileIds.ContainsKey(mediaLink.MediaFileID))
                    usedMediaFileIds.Add(mediaLink.MediaFileID, mediaLink.MediaFileID);

                _dbOutput.DbMediaLinkManager.InsertObject(mediaLink.Data);
            }

            // include media tags only from selected media
            using (var iter = _dbFrom.DbTagLinkManager.EnumerateAllObjects().GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    // Media tag links are copied only for media whose links were kept, unless
                    // every item is exported.
                    if (iter.Current.TableId == NextDbMediaFileMetaData.Table.LinkTableID)
                    {
                        if (!IncludeOnlySelectedItems || usedMediaFileIds.ContainsKey(iter.Current.LinkId))
                            _dbOutput.DbTagLinkManager.InsertDataObject(iter.Current.Data);
                    }
                }
            }

            string mediaDirName = GetMediaDirectory(_outputDataFile);
            if (!Directory.Exists(mediaDirName))
                Directory.CreateDirectory(mediaDirName);

            DirectoryInfo targetDirectory = new DirectoryInfo(mediaDirName);
            // Only the Darkroom backup folder's Name is used, as a subfolder inside the media
            // folder.
            DirectoryInfo darkrom = new DirectoryInfo(FileUtils.DarkroomBackupDirectory);
            foreach (IDbMediaFile mediaFile in mediaFiles)
            {
                // In selected-items mode, a media file with no kept link is not copied.
                if ((IncludeOnlySelectedItems && !usedMediaFileIds.ContainsKey(mediaFile.ID)))
                    continue;

                if (!IncludePrivateMedia && mediaFile.IsPrivate)
                    continue;

                // The thumbnail at index 5 is set to null. The stored path is read from index 1.
                object[] origData = mediaFile.Data;
                // the thumbnail is not copied
                origData[5] = null;
                IDbMediaFile newMediaFile = _dbOutput.DbMediaFileManager.InsertObject(origData);
                string origMediaFileName = ((object[])mediaFile.Data)[1] as string;

                string mediaFileName = origMediaFileName;
                // A path starting with "~\" is relative to _origMediaDirectory. For example,
                // "~\a.jpg" under "C:\M" becomes "C:\M\a.jpg".
                if (origMediaFileName.IndexOf("~\\").Equals(0))
                    origMediaFileName = _origMediaDirectory + origMediaFileName.Substring(1);

                // Media is flattened into one folder by file name, so two files with the same name
                // collide and are renamed below.
                string relativeFileName = Path.GetFileName(origMediaFileName);
                if (File.Exists(origMediaFileName))
                {
                    if (_mediaFilesToZip == null)
                        _mediaFilesToZip = new Dictionary<string, string>(Convert.ToInt32(mediaFiles.Count));

                    string zippedFileName = targetDirectory.Name + "\\" + relativeFileName;
                    string extention = Path.GetExtension(origMediaFileName);
                    string fileName = Path.GetFileNameWithoutExtension(origMediaFileName);
                    int ndx = 0;
                    // Repeated names are numbered, for example photo.jpg, then photo-1.jpg, then
                    // photo-2.jpg. The new name also becomes the stored file name.
                    while (_mediaFilesToZip.ContainsKey(zippedFileName))
                    {
                        relativeFileName = String.Format("{0}-{1}{2}",
                            fileName, ++ndx, extention);
                        zippedFileName = targetDirectory.Name + "\\" + relativeFileName;
                    }

                    _mediaFilesToZip.Add(zippedFileName, origMediaFileName);

                }

                // Must backup and restore Darkroom photos which may or may not
                // have media entries.
                if (_include2017Features)
                {
                    // The Darkroom backup path is derived from the stored, unexpanded file name.
                    // It is added under its own subfolder with the same numbering on collisions,
                    // without changing the media record.
                    var darkroomPhotoFullName = FileUtils.GetDarkroomBackupPhotoPath(mediaFileName);
                    var fileWithoutPath = FileUtils.GetFileName(darkroomPhotoFullName);

                    if (File.Exists(darkroomPhotoFullName))
                    {
                        if (_mediaFilesToZip == null)
                            _mediaFilesToZip = new Dictionary<string, string>(Convert.ToInt32(mediaFiles.Count));

                        var zippedFileName = Path.Combine(targetDirectory.Name, darkrom.Name, fileWithoutPath);
                        var extention = Path.GetExtension(darkroomPhotoFullName);
                        var fileName = Path.GetFileNameWithoutExtension(darkroomPhotoFullName);
                        int ndx = 0;
                        while (_mediaFilesToZip.ContainsKey(zippedFileName))
                        {
                            fileWithoutPath = $"{fileName}-{++ndx}{extention}";
                            zippedFileName = Path.Combine(targetDirectory.Name, darkrom.Name, fileWithoutPath);
                        }

                        _mediaFilesToZip.Add(zippedFileName, darkroomPhotoFullName);
                    }

                }

                // The record always points at "~\" plus the final name, even when the original
                // file was not found and nothing was queued.
                newMediaFile.FileName = "~\\" + relativeFileName;
                newMediaFile.Save();

                NotifyIncrementedMedia();
                NotifyIncrementRecordsProcessed();
            }
        }
        #endregion
        #endregion
    }
}
