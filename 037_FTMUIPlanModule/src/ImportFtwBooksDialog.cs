using System;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.UI.PlanModule.Properties;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Imports the books (saved publications) of another tree file into the open tree: the user
    /// picks the file, and each of its books is added as a new book of this tree.
    /// </summary>
    public class ImportFtwBooksDialog : IDisposable
    {
        private readonly DataManager _dataManager;
        private readonly OpenFileDialog _openFileDialog = new OpenFileDialog();

        public ImportFtwBooksDialog(DataManager dataManager)
        {
            _dataManager = dataManager;
            _openFileDialog.Title = Resources.ChooseFileToImportDialogTitle;
            _openFileDialog.DefaultExt = FTM.Shared.Settings.Default.ProjectExtension;
            _openFileDialog.CheckFileExists = true;
        }

        /// <summary>
        /// True once at least one book was imported.
        /// </summary>
        public bool ImportComplete { get; private set; }

        public void RunImportBooks()
        {
            if (_dataManager != null && _openFileDialog.ShowDialog() == DialogResult.OK)
            {
                RunImportBooks(_openFileDialog.FileName);
            }
        }

        internal void RunImportBooks(string fileName)
        {
            var factory = DbProviderFactory.Default;
            IFtmFileDatabase storage = factory.CreateStorageProvider(fileName);
            if (!storage.Open(true))
            {
                return;
            }
            IFtmDatabaseNext from = factory.CreateDataProvider(storage, false);
            try
            {
                foreach (IDbPublication book in from.DbPublicationManager.EnumerateAllObjects())
                {
                    var data = (object[])book.Data.Clone();
                    data[0] = 0;
                    _dataManager.NextDB.DbPublicationManager.InsertObject(data);
                    ImportComplete = true;
                }
            }
            finally
            {
                from.Close();
            }
        }

        public void Dispose()
        {
            _openFileDialog.Dispose();
        }
    }
}
