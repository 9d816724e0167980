/*
 * Imports a synchronisation project XML file into an FTM file through the ImportProvider
 * lifecycle, where the base InitImport and DoImport drive the overrides below. The constructor
 * reads the project from the XML, resolves the tree's project id and opens the target database
 * through the sync manager. Logging adds a one-time header before the first error. Lookup helpers
 * build pipe-joined keys for unions, person roles and citations, and a one-entry cache sits in
 * front of the relationship id map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DB.SQLite;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Sync;
using FTM.Sync.Composite;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using SyncManager = FTM.Sync.Manager.SyncManager;
using SharedFTMSecure;

namespace FTM.Import
{
    /// <summary>
    /// Used to import a synchronisation project xml file into an FTM file
    /// </summary>
    public class VeldaniaSyncBulkImportProvider : ImportProvider
    {
        #region Constants

        /// <summary>
        /// Replacing this search string with the replace string adds the RTF control word \fs17
        /// after the font selection. RTF sizes are in half-points, so this sets 8.5-point text.
        /// </summary>
        public static string RTF_FONT_SIZE_SEARCH = @"\viewkind4\uc1\pard\f0 ";
        public static string RTF_FONT_SIZE_REPLACE = @"\viewkind4\uc1\pard\f0\fs17 ";

        /// <summary>
        /// Bit flag tested against a fact type's FactClass to mark union facts.
        /// </summary>
        private const int UnionFactClass = 512;

        #endregion

        #region Construction

        public VeldaniaSyncBulkImportProvider(ISyncService syncService, string xmlFile, string ftmFile)
            : base()
        {
            // Makes PerformsPreProcessing report true to callers.
            _performsPreProcess = true;
            //the ISyncService is part of the synch manager
            _syncManager = syncService as SyncManager;
            _ftmFile = ftmFile;
            this._treeName = Path.GetFileNameWithoutExtension(ftmFile);

            Guid pid = Guid.NewGuid();
            // Reuses a stored ProjectID or saves a freshly generated Guid, so every import into
            // the same tree opens it with the same project id. A stored value that is not a Guid
            // string makes the Guid constructor throw a FormatException.
            IDbSetting item = _ftmDatabase.DbSettingsManager.Get("ProjectID");
            if (string.IsNullOrEmpty(item.Value))
            {
                item.Value = pid.ToString();
                item.Save();
            }
            else
            {
                pid = new Guid(item.Value);
            }

            //get the project from the xml
            ITreesDataReader veldaniaReader = DataReaderCreator.Create();
            IProvideData xmlProvider = ProvideDataCreator.Create(xmlFile);
            _project = veldaniaReader.ReadProject(xmlProvider);

            // open database
            _syncManager.OpenDatabase(ftmFile, pid, true);

            _nameAuth = new NameAuthority();
            // Name parse failures are ignored by their handler, while date parse failures keep the
            // latest error in _dateError.
            _nameAuth.ParseFailure += new EventHandler<NameParseEventArgs>(nameAuth_ParseFailure);

            _dateAuth = new DateAuthority();
            _dateAuth.ParseFailure += new EventHandler<DateParseEventArgs>(dateAuth_ParseFailure);
        }

        #endregion

        #region Properties

        public SyncManager SyncManager { get { return _syncManager; } }

        #endregion

        #region Methods

        /// <summary>
        /// Close file
        /// </summary>
        protected override void Close()
        {
        }

        public override void Cleanup(bool importComplete)
        {
        }

        /// <summary>
        /// Fatal error in import, throw an exception
        /// </summary>
        public void CriticalError()
        {
            // A plain exception with no message. If it is raised during Import, DoImport's finally
            // block still runs Cleanup, Close and the wrapper cleanup.
            throw new Exception();
        }

        public void LogError(int lineNum, GedcomErrCode errCode, params object[] args)
        {
            // The prefix is formatted from the line number and the numeric error code, and the
            // message text is appended after it.
            string lineInfo = string.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, ((int)errCode).ToString());
            string error = GedcomStrings.FormatErrorString(errCode, args);

            string errStr = lineInfo + error;

            WriteLogError(errStr);
        }

        private void WriteLogError(string errStr)
        {
            if (IsLogOpen)
            {
                // NumErrors is still 0 before the first error, so the header block is written
                // once. The base call then increments the count.
                if (this.NumErrors == 0)
                {
                    this.WriteLog();
                    this.WriteLog(ImportStrings.ImportContainsErrors);
                    this.WriteLog();
                }
                base.WriteLogError(errStr);
            }
            else
            {
                // With no log open, the base call still increments the error counter and raises
                // IncrementedErrors.
                base.WriteLogError(null);
            }
        }

        public void LogError(int lineNum, GedcomErrCode errCode)
        {
            // The null passes through as the whole params array rather than as a single null
            // argument.
            LogError(lineNum, errCode, null);
        }


        #endregion

        #region ImportProvider overrides

        protected override bool InitializeImport()
        {
            // Raised during InitImport, so subscribers receive the progress labels before DoImport
            // runs.
            this.NotifyImportInitialized(this.GetImportPreviewInfo());

            return true;
        }

        public override ImportPreviewInfo GetImportPreviewInfo()
        {
            ImportPreviewInfo info = new ImportPreviewInfo()
            {
                Title = (ImportMode == ImportMode.Merge) ? ImportStrings.MergeTitle : ImportStrings.ImportTitle,
            };
            List<string> pblabels = new List<string>(5);

            //XRef | Link | Text | Initial Count
            pblabels.Add("inds||" + ImportStrings.LabelIndividuals + "|0");
            pblabels.Add("fams||" + ImportStrings.LabelFamilies + "|0");

            info.Labels = pblabels.ToArray();
            return info;
        }

        /// <summary>
        /// Gets an object of import summary information after the file has been successfully imported
        /// </summary>
        /// <returns>ImportSummaryInfo</returns>
        public override ImportSummaryInfo GetImportSummaryInfo()
        {
            // The counts come from the base Notify* counters, and ImportTime gives elapsed
            // stopwatch seconds.
            return new ImportSummaryInfo(
                _fileToImport,
                _databaseFilename,
                this.LogFilename,
                _numInds,
                _numFamilies,
                _numMedia,
                _numSources,
                _numRecords,
                NumErrors,
                ImportTime,
                this.ImportTimeSpan
                );
        }

        /// <summary>
        /// Does the actual import
        /// </summary>
        /// <returns>True on success, false on failure</returns>
        protected override bool Import()
        {
            // DoImport still turns this into failure with the no-data error when no individual has
            // been counted through NotifyIncrementedIndividuals and no critical error is set.
            return true; 
        }


        #endregion

        #region Data Elements

        private bool IsFirstRelationshipForRole(long personId, string role)
        {
            // Person 42 with role "Husband" gives "42|Husband". The first call adds the key and
            // returns true, and any later call with the same pair returns false.
            string key = string.Format("{0}|{1}", personId, role);
            if (_PersonRelationshipForRole.Contains(key))
                return false;

            _PersonRelationshipForRole.Add(key);
            return true;
        }

        /// <summary>
        /// Checks it above fact type is considered a union, i.e. husband-wife relationship or another relationship placed in the context of a couple.
        /// </summary>
        /// <param name="factType"></param>
        /// <returns></returns>
        private bool IsUnionFactType(IDbFactType factType)
        {
            // A FactClass of 515 gives 515 & 512 = 512, a union, while 256 gives 0, not a union.
            return (factType.FactClass & UnionFactClass) == UnionFactClass;
        }

        /// <summary>
        /// Will return the value or defaultValue, if it's not specified in the xml document
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private int ConverStringToInt(string s, int defaultValue)
        {
            int i = defaultValue;
            if (!String.IsNullOrEmpty(s))
            {
                // A whitespace-only string trims to empty, and Convert.ToInt32 then throws a
                // FormatException, as it does for any non-numeric text. " 7 " yields 7.
                s = s.Trim();
                i = Convert.ToInt32(s);
            }
            return i;
        }

        /// <summary>
        /// Will return the value or defaultValue, if it's not specified in the xml document
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string ConverStringToString(string s, string defaultValue)
        {
            // An empty string is treated like null and yields the default.
            if (!String.IsNullOrEmpty(s))
            {
                return s;
            }
            return defaultValue;
        }

        private void dateAuth_ParseFailure(object sender, DateParseEventArgs e)
        {
            _dateError = e.Error;
        }

        private void nameAuth_ParseFailure(object sender, NameParseEventArgs e)
        {
        }

        internal string GenerateUnionXref(long source, long target)
        {
            // The smaller id comes first, so (7,3) and (3,7) both give "3|7". Equal ids take the
            // else branch, so (5,5) gives "5|5".
            if (target > source)
            {
                return string.Format("{0}|{1}", source, target);
            }
            else
            {
                return string.Format("{0}|{1}", target, source);
            }
        }

        internal bool GetDbRelationshipId(string hash, out long dbid)
        {
            dbid = -1;

            // A hit on the single remembered hash is served without a dictionary lookup, but only
            // when the remembered id is positive.
            if (hash == _lastXmlRelationshipHash && _lastDbRelationshipId > 0)
            {
                dbid = _lastDbRelationshipId;
                return true;
            }
            else
            {
                // _mrgLookup must be assigned before this call. A miss clears the remembered pair
                // and leaves dbid at -1.
                if (_mrgLookup.TryGetValue(hash, out dbid))
                {
                    _lastXmlRelationshipHash = hash;
                    _lastDbRelationshipId = dbid;
                    return true;
                }
                else
                {
                    _lastXmlRelationshipHash = null;
                    _lastDbRelationshipId = -1;
                    return false;
                }
            }
        }

        /// <summary>
        /// Captured in UTC when the provider is constructed.
        /// </summary>
        internal System.DateTime _timeStarted = DateTime.UtcNow;

        #endregion

        #region Private data variables

        private string _treeName;
        private Project _project;

        private SyncManager _syncManager;
        private string _ftmFile;

        private NameAuthority _nameAuth;
        private DateAuthority _dateAuth;
        private DateParseError _dateError;

        /// <summary>
        /// Map of relationship guids to their database Ids
        /// </summary>
        internal Dictionary<string, long> _mrgLookup;

        /// <summary>
        /// Last hash and id found by GetDbRelationshipId, which serve as its one-entry cache.
        /// </summary>
        private string _lastXmlRelationshipHash;

        /// <summary>
        /// Holds the "personId|role" keys already seen by IsFirstRelationshipForRole. Contains on a
        /// List scans every entry.
        /// </summary>
        private List<string> _PersonRelationshipForRole = new List<string>();

        private long _lastDbRelationshipId = -1;

        #endregion

        private string GetCitationHash(Citation pCite)
        {
            // Null fields format as empty text, so a null Page and an empty Page give the same
            // hash. A null RtfNote contributes an empty part.
            string s = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}",
                pCite.SourceId,
                pCite.DatabaseId,
                pCite.RecordId,
                pCite.Page,
                pCite.Link,
                pCite.Text,
                pCite.RtfNote != null ? pCite.RtfNote.Value : null);

            return HashUtil.GetHash(s, HashUtil.HashType.MD5);
        }
    }
}
