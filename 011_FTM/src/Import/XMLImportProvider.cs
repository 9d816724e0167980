/*
 * Imports a legacy genealogy file by running an external ImportHelper.exe, passing it the source
 * path and three output paths, and then replaying the lines of those outputs as callbacks on an
 * XMLWrapper. Import first checks that the file can be opened exclusively. It then picks
 * ImportSource from the extension and creates a timestamped temporary directory. Next it runs the
 * helper to completion and reads the header, people and relationship files in that order before
 * signalling completion to the wrapper. A failure becomes a restart message in _critcalError. In
 * all cases the temporary directory is removed and Cleanup runs with the success flag. Helper
 * methods map source IDs to database IDs through dictionaries fronted by a one-entry cache of the
 * last hit.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Data.DB;

using ImExGED;

namespace FTM.Import
{
    public class XMLImportProvider : ImportProvider
    {
        private GedCom _gbApi;
        /// <summary>
        /// Receives every replayed header, person, relationship and data line; it is created in
        /// Import and released in Cleanup.
        /// </summary>
        internal XMLWrapper _gbWrapper;
        internal XMLFactType _factTypes;
        internal List<string> _unionFactsProcessed;
        internal List<string> _unionFactUsed;
        internal Dictionary<string, RelationshipNature> _unionType;
        internal Dictionary<string, RelationshipStatus> _unionStatus;
        internal Dictionary<int, int> _unionPreferred;

        /// <summary>
        /// These dictionaries map relationship keys and person numbers to database IDs;
        /// GetDbRelationshipId and GetDbPersonId read them, so they must be assigned before those
        /// calls.
        /// </summary>
        internal Dictionary<string, RelationshipID> _mrgXRefs;
        internal Dictionary<int, IndID> _indXRefs;

        internal Dictionary<string, RepositoryID> _repoXRefs;
        internal Dictionary<int, MasterSourceID> _sourceXRefs;

        internal Dictionary<string, SourceID> _sourceCitationHash;

        internal Dictionary<string, int> _mediaObjectLookup;

        /// <summary>
        /// This field and the next three form a one-entry cache of the last successful person and
        /// relationship lookups, where -1 and null mean empty.
        /// </summary>
        private IndID _lastDbPersonId = (IndID)(-1);

        private int _lastXmlPersonId = -1;

        private string _lastXmlRelationshipHash = null;

        private RelationshipID _lastDbRelationshipId = (RelationshipID)(-1);

        /// <summary>
        /// When true, Import skips the exclusive-access check on the source file.
        /// </summary>
        public bool _ftwOldVersionSecondTry = false;

        internal DateTime _timeStarted = System.DateTime.Now;

        internal FactTypeID _nicknameFID = (FactTypeID)(-1);

        public XMLImportProvider(string filename)
        {
            _performsPreProcess = true;
            _fileToImport = filename;
        }

        ~XMLImportProvider()
        {
            System.GC.Collect();
        }

        protected override void Close()
        {
        }

        public override void Cleanup(bool importComplete)
        {
            // The wrapper and the API are released only when _gbApi is set, wrapper first, and
            // both are nulled so that a repeated call skips this block.
            if (_gbApi != null)
            {
                _gbWrapper.Cleanup();

                _gbApi.Cleanup();
                _gbApi = null;
                _gbWrapper = null;
            }

            // The null-conditional calls skip the relationship repair when there is no database or
            // relationship manager.
            if (importComplete)
            {
                _ftmDatabase?.DbRelationshipManager?.FixRelationShips();
            }
        }

        /// <summary>
        /// Throws a plain Exception; when raised inside Import's try block it lands in the generic
        /// catch, which records the restart message.
        /// </summary>
        public void CriticalError()
        {
            throw new Exception();
        }

        public void LogError(int lineNum, GedcomErrCode errCode, params object[] args)
        {
            // The prefix takes the line number and the numeric value of the error code, and the
            // formatted message for that code is appended to it.
            string errStr = string.Format(ImportStrings.GedcomErrorLinePrefix, lineNum, ((int)errCode).ToString()) + GedcomStrings.FormatErrorString(errCode, args);
            WriteLogError(errStr);
        }

        private void WriteLogError(string errStr)
        {
            if (IsLogOpen)
            {
                // NumErrors is tested before the base call, so the heading and its surrounding
                // blank lines are written only while the count is still zero.
                if (NumErrors == 0)
                {
                    WriteLog();
                    WriteLog(ImportStrings.ImportContainsErrors);
                    WriteLog();
                }

                base.WriteLogError(errStr);
            }
            else
            {
                // With the log closed, the base method is still called, but with no message text.
                base.WriteLogError(null);
            }
        }

        public void LogError(int lineNum, GedcomErrCode errCode)
        {
            // Passing a bare null to a params parameter hands LogError a null args array, not an
            // array holding one null element.
            LogError(lineNum, errCode, null);
        }

        protected override bool InitializeImport()
        {
            NotifyImportInitialized(GetImportPreviewInfo());

            return true;
        }

        public override ImportPreviewInfo GetImportPreviewInfo()
        {
            var result = new ImportPreviewInfo
            {
                Title = (ImportMode == ImportMode.Merge ?
                    ImportStrings.MergeTitle : ImportStrings.ImportTitle)
            };

            var labels = new List<string>(5);
            // Labels use the same four-field key||caption|0 format as the person-model provider,
            // but only individuals and families are listed here.
            labels.Add($"inds||{ImportStrings.LabelIndividuals}|0");
            labels.Add($"fams||{ImportStrings.LabelFamilies}|0");

            result.Labels = labels.ToArray();

            return result;
        }

        public override ImportSummaryInfo GetImportSummaryInfo()
        {
            return new ImportSummaryInfo(_fileToImport, _databaseFilename, LogFilename, _numInds, _numFamilies, 
                _numMedia, _numSources, _numRecords, NumErrors, ImportTime, ImportTimeSpan);
        }

        protected override bool Import()
        {
            var success = true;
            // The open with FileShare.None throws IOException if another process holds the file;
            // its message becomes the critical error and Import returns before any logging or
            // Cleanup.
            if (!_ftwOldVersionSecondTry)
            {
                //make sure we can access the file before continuing
                try
                {
                    FileStream fs = File.Open(_fileToImport, FileMode.Open, FileAccess.Read, FileShare.None);
                    fs.Close();
                    fs.Dispose();
                }
                catch (IOException e)
                {
                    _critcalError = e.Message;
                    return false;
                }
            }

            if (IsLogOpen)
            {
                WriteLog(ImportStrings.ImportTitle);
                WriteLog();
                WriteLog(string.Format(ImportStrings.ImportSummaryFile, _fileToImport));
            }

            // add utility for us
            _factTypes = new XMLFactType(_ftmDatabase);

            string preProcessFilename = null, preProcessHeader = null, preProccessRelations = null;

            try
            {
                _gbWrapper = new XMLWrapper();
                _gbWrapper.Initialize(this);

                FileInfo fileInfo = new FileInfo(_fileToImport);
                // Extensions are compared in upper case, so .ftw and .FTW match alike; an
                // extension not listed leaves ImportSource unchanged.
                switch (fileInfo.Extension.ToUpper())
                {
                    case ".FTW":
                    case ".FBK":
                        ImportSource = ImportSource.FtmOld;
                        break;
                    case ".LEG":
                    case ".FDB":
                        ImportSource = ImportSource.Legacy;
                        break;
                    case ".TMG":
                    case ".PJC":
                        ImportSource = ImportSource.TMG;
                        break;
                    case ".PAF":
                        ImportSource = ImportSource.PAF;
                        break;
                    case ".UDS":
                        ImportSource = ImportSource.Generations;
                        break;
                }

                // The folder name is the file name without extension, then _import_, then the date
                // and time to the second, so imports of different files, or at different seconds,
                // get separate folders.
                string uniqueFilename = string.Format("{0}_import_{1}", Path.GetFileNameWithoutExtension(_fileToImport), DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                string preProcessDir = Path.Combine(FileUtils.TempDirectory, uniqueFilename);

                Directory.CreateDirectory(preProcessDir);

                try
                {
                    string preProcessHeaderFile = Path.Combine(preProcessDir, "header.ftmx");
                    string preProcessPeopleFile = Path.Combine(preProcessDir, "people.ftmx");
                    string preProcessRelationFile = Path.Combine(preProcessDir, "rels.ftmx");

                    // The helper runs hidden with four quoted arguments (the source file and the
                    // three output paths), and Import blocks until it exits; only its output files
                    // are examined afterwards, not its exit code.
                    ProcessStartInfo pi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportHelper.exe"));
                    pi.Arguments = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"", new object[] { _fileToImport, preProcessHeaderFile, preProcessPeopleFile, preProcessRelationFile });
                    pi.UseShellExecute = false;
                    pi.WindowStyle = ProcessWindowStyle.Hidden;
                    pi.CreateNoWindow = true;
                    Process p = Process.Start(pi);
                    p.WaitForExit();

                    // The header is read first, so counts are set and any failure reported by the
                    // helper is raised before people are replayed; a missing output file is
                    // skipped silently because the readers' return values are ignored, and
                    // OnCompletion follows all three reads.
                    ReadFromPreProcessedHeader(preProcessHeaderFile);
                    ReadFromPreProcessedFile(preProcessPeopleFile);
                    ReadFromPreProcessedFile(preProcessRelationFile);
                    ((IImportGedCom)_gbWrapper).OnCompletion();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    try
                    {
                        // Deleting the whole temporary folder is attempted whether reading
                        // succeeded or not, and any failure to delete is ignored.
                        Directory.Delete(preProcessDir, true);
                    }
                    catch { }
                }

            }
            catch (AccessViolationException)
            {
                // Unless cancelling, the restart message is recorded and false is returned, though
                // the outer finally still runs Cleanup(false) first; when cancelling, control
                // falls through to NotifyImportCompleted and false is returned.
                success = false;

                if (!_isCancelling)
                {
                    // An AccessViolationException generally indicates a serious problem, so we should stop processing and tell the user.
                    _critcalError = ImportStrings.ImportUnknownErrorRestart;
                    return false;
                }
            }
            catch (Exception)
            {
                success = false;

                if (!_isCancelling)
                {
                    _critcalError = ImportStrings.ImportUnknownErrorRestart;
                    return false;
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(preProcessFilename))
                {
                    try
                    {
                        File.Delete(preProcessFilename);
                    }
                    catch { }
                    try
                    {
                        File.Delete(preProccessRelations);
                    }
                    catch { }
                    try
                    {
                        File.Delete(preProcessHeader);
                    }
                    catch { }
                }

                // Cleanup runs on every path that reached the try, receiving false after any
                // exception, so relationships are repaired only after a successful import.
                Cleanup(success);
            }

            NotifyImportCompleted(GetImportSummaryInfo());

            return success;
        }

        private bool ReadFromPreProcessedHeader(string fileToRead)
        {
            if (!File.Exists(fileToRead))
                return false;

            bool open = false;
            var impGed = _gbWrapper;
            int bufferSize = 4096;
            using (System.IO.StreamReader sr = new System.IO.StreamReader(fileToRead, System.Text.Encoding.Default, true, bufferSize))
            {
                string line;
                // Read lines from the file until the end of 
                // the file is reached.
                while ((line = sr.ReadLine()) != null)
                {
                    // Fields are separated by ::--:: and empty fields are kept; for example,
                    // onh::--::10::--::4::--::0::--::2 splits into onh, 10, 4, 0 and 2, giving
                    // UpdateCounts(10, 4, 0, 2).
                    string[] split = line.Split(new string[] { "::--::" }, StringSplitOptions.None);

                    // Lines with fewer than two fields are ignored, as are unknown keys; an onh
                    // line is expected to carry five fields and an onex line three.
                    if (split.Length >= 2)
                    {
                        string key = split[0];
                        if (key == "onc") //on completion
                        {
                            if (split[1] == "1")
                            {
                                open = true;
                            }
                        }
                        else if (key == "onh") //on header
                        {
                            impGed.UpdateCounts(ConverStringToInt(split[1], 0), ConverStringToInt(split[2], 0), ConverStringToInt(split[3], 0), ConverStringToInt(split[4], 0));
                        }
                        else if (key == "onex")
                        {
                            // An onex line recreates the helper's reported failure as an exception
                            // of the matching type, with the third field as its message; ave
                            // reaches Import's AccessViolationException catch, and all other codes
                            // reach the generic one.
                            if (split[1] == "ave")
                            {
                                throw new AccessViolationException(split[2]);
                            }
                            else if (split[1] == "ioe")
                            {
                                throw new IOException(split[2]);
                            }
                            else if (split[1] == "uae")
                            {
                                throw new UnauthorizedAccessException(split[2]);
                            }
                            else
                                throw new Exception(split[2]);
                        }
                    }
                }
            }

            // The result is true only when an onc line with the value 1 was seen.
            return open;
        }


        private bool ReadFromPreProcessedFile(string fileToRead)
        {
            if (!File.Exists(fileToRead))
                return false;

            bool open = false;
            IImportGedCom impGed = _gbWrapper;

            int bufferSize = 4096;
            using (System.IO.StreamReader sr = new System.IO.StreamReader(fileToRead, System.Text.Encoding.Default, true, bufferSize))
            {
                string line;
                // Read lines from the file until the end of 
                // the file is reached.
                while ((line = sr.ReadLine()) != null)
                {
                    // Uses the same line format as the header file; each person, relationship or
                    // data line is forwarded to the wrapper in file order.
                    string[] split = line.Split(new string[] { "::--::" }, StringSplitOptions.None);

                    if (split.Length >= 2)
                    {
                        string key = split[0];
                        if (key == "onc") //on completion
                        {
                            if (split[1] == "1")
                            {
                                open = true;
                            }
                        }
                        else if (key == "onp") //on person
                        {

                            // Empty fields become 0 or null through the converters; for example,
                            // onp::--::12::--::::--::a::--::b gives OnPersona(12, 0, "a", "b").
                            impGed.OnPersona(ConverStringToInt(split[1], 0), ConverStringToInt(split[2], 0), ConverStringToString(split[3], null), ConverStringToString(split[4], null));
                        }
                        else if (key == "onr") //on relationship
                        {
                            impGed.OnRelationship(ConverStringToInt(split[1], 0), ConverStringToString(split[2], null), ConverStringToInt(split[3], 0), ConverStringToInt(split[4], 0), ConverStringToString(split[5], null), ConverStringToString(split[6], null));
                        }
                        else if (key == "ond") //on data
                        {
                            impGed.OnData(ConverStringToInt(split[1], 0), ConverStringToString(split[2], null), ConverStringToString(split[3], null), ConverStringToString(split[4], null));
                        }
                    }
                }
            }

            return open;
        }

        private int ConverStringToInt(string s, int defaultValue)
        {
            int value = defaultValue;
            if (!string.IsNullOrEmpty(s))
            {
                s = s.Trim();
                // Only null or empty input falls back to the default; for example, " 42 " gives
                // 42, while whitespace-only, non-numeric or out-of-range text makes
                // Convert.ToInt32 throw.
                value = Convert.ToInt32(s);
            }

            return value;
        }


        private string ConverStringToString(string s, string defaultValue)
        {
            // Returns the string untouched, surrounding spaces included; only null or empty maps
            // to the default.
            if (!string.IsNullOrEmpty(s))
                return s;

            return defaultValue;
        }


        internal string GenerateUnionXref(int nPID,  int nRID)
        {
            // Puts the smaller ID first so the key is the same in either order: (7, 3) and (3, 7)
            // both give 3|7.
            if (nPID > nRID)
            {
                return String.Format("{0}|{1}", nRID, nPID);
            }
            else
            {
                return String.Format("{0}|{1}", nPID, nRID);
            }
        }

        internal bool GetDbPersonId(int id, out IndID dbid)
        {
            dbid = (IndID)(-1);

            // The cached ID is used only when it is positive, so a cached -1 or 0 never skips the
            // dictionary lookup.
            if (id == _lastXmlPersonId && (int)_lastDbPersonId > 0)
            {
                dbid = _lastDbPersonId;
                return true;
            }
            else if (_indXRefs.TryGetValue(id, out dbid))
            {
                _lastXmlPersonId = id;
                _lastDbPersonId = dbid;

                return true;
            }

            // On a miss, TryGetValue has already replaced dbid with the type's default value, so
            // callers should rely on the false return rather than the out value.
            _lastXmlPersonId = -1;
            _lastDbPersonId = (IndID)(-1);

            return false;
        }

        internal bool GetDbRelationshipId(string hash, out RelationshipID dbid)
        {
            dbid = (RelationshipID)(-1);
            
            // Mirrors GetDbPersonId with a string key: a cache hit needs the same hash and a
            // positive cached ID, and a miss clears the cache.
            if (hash == _lastXmlRelationshipHash && (int)_lastDbRelationshipId > 0)
            {
                dbid = _lastDbRelationshipId;
                return true;
            }
            else if (_mrgXRefs.TryGetValue(hash, out dbid))
            {
                _lastXmlRelationshipHash = hash;
                _lastDbRelationshipId = dbid;
                
                return true;
            }

            _lastXmlRelationshipHash = null;
            _lastDbRelationshipId = (RelationshipID)(-1);

            return false;
        }
    }
}
