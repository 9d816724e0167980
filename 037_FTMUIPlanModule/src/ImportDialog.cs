using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Import;
using FTM.Shared;
using FTM.UI.PlanModule.Properties;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Imports a file as a new tree and shows its progress. RunImport creates the tree file, picks
    /// the provider by the file's extension (GEDCOM, gedzip, the FamilySearch download's person
    /// model (.PM3), else another program's file through ImportHelper) and imports on a worker
    /// thread; the caller learns the outcome through ImportCompleted, ImportFailed (with the
    /// reason) or ImportCancelled.
    /// </summary>
    public class ImportDialog : Form
    {
        private readonly string _fileToImport;
        private readonly string _fileToSave;
        private readonly bool _useMemoryDatabase;
        private ImportProvider _provider;
        private IFtmDatabaseNext _db;
        private readonly Label labelCurrentFile = new Label { Name = "labelCurrentFile", AutoSize = true, Dock = DockStyle.Top };
        private readonly Label labelStatus = new Label { Name = "labelStatus", AutoSize = true, Dock = DockStyle.Top };
        private readonly ProgressBar progressBar = new ProgressBar { Name = "progressBar", Dock = DockStyle.Top };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };

        public ImportDialog(string fileToImport, string fileToSave)
            : this(fileToImport, fileToSave, false)
        {
        }

        public ImportDialog(string fileToImport, string fileToSave, bool useMemoryDatabase)
        {
            _fileToImport = fileToImport;
            _fileToSave = fileToSave;
            _useMemoryDatabase = useMemoryDatabase;
            Text = Resources.ImportFileViewTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            Width = 420;
            Height = 160;
            buttonCancel.Text = GlobalStrings.Cancel;
            buttonCancel.Click += (s, e) => { if (_provider != null) _provider.IsCancelling = true; };
            labelCurrentFile.Text = string.Format("{0}: {1}", Resources.ImportFileViewCurrentFile, Path.GetFileName(fileToImport));
            Controls.Add(labelStatus);
            Controls.Add(progressBar);
            Controls.Add(labelCurrentFile);
            Controls.Add(buttonCancel);
        }

        public event EventHandler ImportCompleted;

        public event EventHandler<EventArgs<string>> ImportFailed;

        public event EventHandler ImportCancelled;

        /// <summary>
        /// The new tree's file.
        /// </summary>
        public string FileName
        {
            get { return _fileToSave; }
        }

        public void RunImport()
        {
            string ext = Path.GetExtension(_fileToImport).ToLowerInvariant();
            if (ext == ".ged")
            {
                _provider = new GedcomImportProvider(_fileToImport);
            }
            else if (ext == ".gedzip" || ext == ".zip")
            {
                _provider = new GedzipImportProvider(_fileToImport);
            }
            else if (ext == ".pm3")
            {
                _provider = new FTM.Import.Import.PersonModelImportProvider(_fileToImport);
            }
            else
            {
                _provider = new XMLImportProvider(_fileToImport);
            }

            var factory = DbProviderFactory.Default;
            var storage = factory.CreateStorageProvider(_fileToSave);
            // In memory, the tree is written to its file when it is closed after the import.
            if (!storage.Create(true, true, false, false, _useMemoryDatabase))
            {
                OnFailed(GlobalStrings.CannotCreateTree);
                return;
            }
            _db = factory.CreateDataProvider(storage, true);
            if (!_provider.InitImport(ImportMode.New, _db, new DataManager(_db), true))
            {
                _db.Close();
                OnFailed(_provider.CriticalError);
                return;
            }
            _provider.IncrementedIndividuals += (s, e) => Post(() => labelStatus.Text = string.Format("{0}: {1}", Resources.ImportFileViewImportStatus, e.Data));
            _provider.RecordsToProcessUpdated += (s, e) => Post(() => progressBar.Maximum = Math.Max(1, e.Data));
            _provider.RecordsProcessed += (s, e) => Post(() => progressBar.Value = Math.Min(progressBar.Maximum, Math.Max(0, e.Data)));

            Show();
            var worker = new Thread(Import) { IsBackground = true, Name = "Import" };
            worker.Start();
        }

        private void Import()
        {
            bool success;
            string error;
            try
            {
                success = _provider.DoImport();
                error = _provider.CriticalError;
            }
            catch (Exception ex)
            {
                success = false;
                error = ex.Message;
            }
            finally
            {
                _db.Close();
            }
            bool cancelled = _provider.IsCancelling;
            Post(() =>
            {
                if (cancelled)
                {
                    File.Delete(_fileToSave);
                    ImportCancelled?.Invoke(this, EventArgs.Empty);
                    Close();
                }
                else if (success)
                {
                    ImportCompleted?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnFailed(error);
                }
            });
        }

        private void OnFailed(string error)
        {
            Close();
            ImportFailed?.Invoke(this, new EventArgs<string>(error));
        }

        private void Post(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
