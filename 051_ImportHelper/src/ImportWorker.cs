/*
 * Runs one import. Run settles and clears the three output paths. DoWork then opens a writer per
 * file and gives the person and relationship writers to an ImportGedComReader. GedCom.ImportFile
 * then pushes the parsed records into that reader, and reader progress is passed on through
 * UpdateProgress. After ImportFile returns, the header gets the record totals. It then ends with
 * an "onc" line: 1 on success, 0 on failure or cancellation. Cancelling flags the reader so its
 * callbacks return false, and the person and relationship files are deleted at cleanup.
 */
using ImExGED;
using System;
using System.IO;
using System.Windows.Forms;

namespace ImportHelper
{
    public delegate void UpdateProgressDelegate(int progress);

    public class ImportWorker
    {
        /// <summary>
        /// Only the WriterUtility(FileStream) constructor reads this flag, to turn on debug lines.
        /// </summary>
        public static bool IsDebuggingAndStandAlone = false;

        string _outPersonFile;
        string _outRelationshipFile;
        string _outHeaderFile;
        string _fileName;
        bool _importSucceeded;
        /// <summary>
        /// This makes Run one-shot: later calls return the first result without importing again.
        /// </summary>
        bool _hasBeenRan;

        WriterUtility _headWriter;
        WriterUtility _perWriter;
        WriterUtility _relWriter;
        GedCom _gbApi;

        ImportGedComReader _reader;

        bool _isCancelling;
        public event UpdateProgressDelegate UpdateProgress;

        /// <summary>
        /// Setting this to true uses _headWriter and _reader, which DoWork creates. So it can only
        /// be set true after the import has started.
        /// </summary>
        internal bool IsCancelling
        {
            get
            {
                return this._isCancelling;
            }
            set
            {
                this._isCancelling = value;

                if (this._isCancelling)
                {
                    this._headWriter.WriteDebug("Cancel Clicked", true);
                    this._reader.IsCancelling = true;
                }
            }
        }

        private ImportWorker() { }

        public ImportWorker(string fileName, string outHeaderFile, string outPersonFile, string outRelationshipFile)
        {
            this._fileName = fileName;
            this._outPersonFile = outPersonFile;
            this._outRelationshipFile = outRelationshipFile;
            this._outHeaderFile = outHeaderFile;
        }

        void _reader_ProgressUpdated(int progress)
        {
            this.OnUpdateProgress(progress);
        }

        /// <summary>
        /// A missing input file returns false without creating any output. Any exception raised
        /// here, or passed on by DoWork, is swallowed and also gives false.
        /// </summary>
        public bool Run()
        {
            if (this._hasBeenRan)
                return this._importSucceeded;

            this._hasBeenRan = true;

            //prep the for the importing process
            try
            {
                FileInfo info = new FileInfo(this._fileName);

                if (info.Exists)
                {
                    // Empty paths default to the executable's folder. For example, input
                    // "tree.ged" gives "tree_Header.ftmx", "tree_Person.ftmx" and
                    // "tree_Relationship.ftmx".
                    if (string.IsNullOrEmpty(this._outHeaderFile))
                        this._outHeaderFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Path.GetFileNameWithoutExtension(this._fileName) + "_Header.ftmx");

                    if (string.IsNullOrEmpty(this._outPersonFile))
                        this._outPersonFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Path.GetFileNameWithoutExtension(this._fileName) + "_Person.ftmx");

                    if (string.IsNullOrEmpty(this._outRelationshipFile))
                        this._outRelationshipFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Path.GetFileNameWithoutExtension(this._fileName) + "_Relationship.ftmx");

                    // These deletions are needed because WriterUtility opens files with
                    // FileMode.CreateNew, which throws IOException when the file already exists.
                    if (File.Exists(this._outHeaderFile))
                        File.Delete(this._outHeaderFile);

                    if (File.Exists(this._outPersonFile))
                        File.Delete(this._outPersonFile);

                    if (File.Exists(this._outRelationshipFile))
                        File.Delete(this._outRelationshipFile);

                    this._importSucceeded = false;
                    this._isCancelling = false;

                    this.DoWork();
                }
            }
            catch (Exception)
            {
            }
            return this._importSucceeded;
        }

        private void OnUpdateProgress(int progress)
        {
            if (this.UpdateProgress != null)
                this.UpdateProgress(progress);
        }

        private void DoWork()
        {
            try
            {
                // The header writer is created first, because every error and debug message goes
                // to it.
                this._headWriter = new WriterUtility(this._outHeaderFile);
                this._headWriter.WriteDebug("Initialize", true);

                this._perWriter = new WriterUtility(this._outPersonFile);
                this._relWriter = new WriterUtility(this._outRelationshipFile);
                this._reader = new ImportGedComReader(this._perWriter, this._relWriter);

                this._reader.ProgressUpdated += new UpdateProgressDelegate(_reader_ProgressUpdated);
                // The GedCom parser is built from the ImExGED library resource.
                this._gbApi = new GedCom(ImportHelperLib.Resources.ImExGED);

                this._headWriter.WriteDebug("Call _gbApi.ImportFile", true);

                // parse the input and import it to .ftmx files (_outPersonFile and _outRelationshipFile).
                this._gbApi.ImportFile(this._fileName, this._reader);

                // The fields are total, persons, relationships and data. For example, 10 persons,
                // 5 relationships and 3 data records give "onh::--::18::--::10::--::5::--::3".
                this._headWriter.Write(string.Format("onh::--::{0}::--::{1}::--::{2}::--::{3}", this._reader._onPersonCount + this._reader._onRelationshipCount + this._reader._onDataCount, this._reader._onPersonCount, this._reader._onRelationshipCount, this._reader._onDataCount));

                //if we are still here and not cancelling we were successful
                if (!this._isCancelling)
                    this._importSucceeded = true;
            }
            catch (AccessViolationException eax)
            {
                this._importSucceeded = false;

                //swallow this error if we are cancelling
                if (!this._isCancelling)
                {
                    this._headWriter.WriteDebug("AccessViolationException", true);
                    this._headWriter.Write("onex::--::ave::--::" + eax.Message);
                }
            }
            catch (Exception ex)
            {
                this._importSucceeded = false;

                //swallow this error if we are cancelling
                if (!this._isCancelling)
                {
                    // The codes are "ioe" for IOException, "uae" for UnauthorizedAccessException
                    // and "ge" for anything else. The full exception text is written only in debug
                    // mode.
                    if (ex is IOException)
                    {
                        this._headWriter.WriteDebug("IOException", true);
                        this._headWriter.Write("onex::--::ioe::--::" + ex.Message);
                    }
                    else if (ex is UnauthorizedAccessException)
                    {
                        this._headWriter.WriteDebug("UnauthorizedAccessException", true);
                        this._headWriter.Write("onex::--::uae::--::" + ex.Message);
                    }
                    else
                    {
                        this._headWriter.WriteDebug("Generic Exception", true);
                        this._headWriter.Write("onex::--::ge::--::" + ex.Message);
                    }
                    this._headWriter.WriteDebug(ex.ToString(), false);
                }
            }
            finally
            {
                // A cancelled import keeps _importSucceeded false, so it ends the header with
                // "onc::--::0".
                if (this._importSucceeded)
                    this._headWriter.Write("onc::--::1");
                else
                    this._headWriter.Write("onc::--::0");

                // Closes the person and relationship writers; the header writer is closed last.
                this.Cleanup();

                this._headWriter.Close();
            }
        }

        /// <summary>
        /// Each writer is closed and set to null, so a second call leaves the writers alone. On
        /// cancel, only the two data files are deleted, and the header with its terminator remains.
        /// </summary>
        private void Cleanup()
        {
            if (this._perWriter != null)
            {
                this._headWriter.WriteDebug("Cleanup", true);
                this._perWriter.Close();
                this._perWriter = null;
            }

            if (this._relWriter != null)
            {
                this._headWriter.WriteDebug("Cleanup", true);
                this._relWriter.Close();
                this._relWriter = null;
            }


            //Remove the files if we cancelled
            if (this._isCancelling)
            {
                File.Delete(this._outRelationshipFile);
                File.Delete(this._outPersonFile);
            }
        }
    }
}
