/*
 * Backs up the open project from the backup dialog. It checks that a directory was entered, then
 * hands the view's choices to a BackupFileWorker. On success it marks the work item's Succeeded
 * state, stores the backup time in the project settings and publishes Update_Summary_Panel. Any
 * exception from the worker is shown as a failure message naming the target.
 */
using System;
using System.Windows.Forms;
using FTM.Data;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Data.NextDB;
using FTM.Shared.Services;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using FTM.Shared;
using static FTM.Shared.Utils;

namespace FTM.UI.PlanModule
{
	public class BackupFilePresenter : Presenter<IBackupFileView>
	{
		private TaldaTor.Shared.Interfaces.IDataService _data = null;
		private IFtmDatabaseNext _db = null;
		private ISyncService _syncService = null;

		[EventPublication("Update_Summary_Panel")]
		public event EventHandler<EventArgs> UpdateSummaryPanel;

		public TaldaTor.Shared.Interfaces.IDataService DataService
		{
			set
			{
				_data = value;
				// The database comes from the DataManager, so the value given must be a
				// DataManager; a later call to the DB setter replaces it.
				_db = ((FTM.Data.DataManager)_data).NextDB;
			}
		}

		public IFtmDatabaseNext DB
		{
			set
			{
				_db = value;
			}
		}

		public ISyncService SyncService
		{
			get
			{
				return _syncService;
			}
			set
			{
				_syncService = value;
			}
		}

		public string ProjectFileName
		{
			get
			{
				// The database's file name takes precedence over the data service's; with neither
				// set, the result is empty.
				if (_db != null)
				{
					return _db.FileName;
				}
				if (_data != null)
				{
					return _data.FileName;
				}
				return string.Empty;
			}
		}

		public void BackupFile()
		{
			// An empty directory stops here with a message, before any file work.
			if (base.View.BackupDirectory.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show(FTM.Shared.GlobalStrings.NoBackupDirectoryEntered);
				return;
			}

			try
			{
				BackupFileWorker worker = new BackupFileWorker();

				bool backupSucceeded = worker.Run(_data as FTM.Data.DataManager, _syncService, base.View.BackupDirectory, base.View.BackupFileName, base.View.IncludeLinkedMedia, base.View.IncludeSync, base.View.IncludeHistoricalFacts, base.View.IncludeWebFavorites);

				// Success is recorded only when a data service is present; the controller cleared
				// Succeeded before the dialog opened.
				if (backupSucceeded && _data != null)
				{
					WorkItem.State["Succeeded"] = true;
					((FTM.Data.DataManager)_data).Settings.FileBackupDate = System.DateTime.Now.ToString("g");
					UpdateSummaryPanel(this, null);
				}
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show(
					FTM.Shared.GlobalStrings.FailedToBackup +
					base.View.BackupDirectory + base.View.BackupFileName,
					FTM.Shared.GlobalStrings.Backup,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return;
		}
	}
}
