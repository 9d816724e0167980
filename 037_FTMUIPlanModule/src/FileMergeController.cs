using System;
using System.IO;
using System.Windows.Forms;
using FTM.Data;
using FTM.Import;
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// File › Merge: the people, families and sources of another file (GEDCOM, gedzip, or a
    /// file the import helper reads) are imported into the open tree in merge mode. The file is
    /// the one in State["FileToMerge"] (a tree just downloaded), else the one the user picks.
    /// </summary>
    public class FileMergeController : WorkItemController
    {
        public const string FileToMergeState = "FileToMerge";

        public override void Run()
        {
            string file = WorkItem.State[FileToMergeState] as string;
            if (string.IsNullOrEmpty(file))
            {
                using (var dialog = new OpenFileDialog { Filter = "GEDCOM (*.ged;*.gedzip)|*.ged;*.gedzip;*.zip|All files (*.*)|*.*", CheckFileExists = true })
                {
                    if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK)
                        return;
                    file = dialog.FileName;
                }
            }
            var dataManager = (DataManager)WorkItem.Services.Get<IDataService>(true);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            ImportProvider provider = ext == ".ged" ? new GedcomImportProvider(file)
                : ext == ".gedzip" || ext == ".zip" ? new GedzipImportProvider(file)
                : (ImportProvider)new XMLImportProvider(file);
            if (!provider.InitImport(ImportMode.Merge, dataManager.NextDB, dataManager, true) || !provider.DoImport())
            {
                MessageBox.Show(Form.ActiveForm, provider.CriticalError, GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            WorkItem.RootWorkItem.EventTopics["GlobalRefresh"].Fire(this, EventArgs.Empty, WorkItem, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
        }
    }
}
