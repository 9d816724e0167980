/*
 * Gathers summary statistics for one file and pushes them to an IFileStatisticsDialog view.
 * Activating resets every figure to its start value, fetches the IDataService and starts one
 * background task that runs eleven child tasks in parallel. Each child stores one figure in a
 * field and calls LoadFileStatistics, so the view can reread the internal properties as values
 * arrive. FinalizeStatistics runs once all children end, and Deactivating cancels the token the
 * next background pass starts under.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FTM.Sources;
using FTM.Data;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;

namespace FTM.UI.Common
{
	public class FileStatisticsDialogPresenter : Microsoft.Practices.SmartClient.Library.Presenter<IFileStatisticsDialog>
	{
		public FileStatisticsDialogPresenter()
		{
		}
		/// <summary>
		/// Replaced in Activating on each activation, because a cancelled source cannot be reused.
		/// </summary>
		CancellationTokenSource _fileInfoTokenSource = new CancellationTokenSource();
		string _currentFtmFile;
		/// <summary>
		/// Figures are written from worker threads and read by the view; -1 (or null for the people
		/// below) means a figure is not yet computed for the current file.
		/// </summary>
		int _personCount = -1;
		int _marriageCount = -1;
		int _surnameCount = -1;
		int _generationCount = -1;
		int _mediaCount = -1;
		int _factCount = -1;
		int _sourcesCount = -1;
		int _sourceTemplateCount = -1;
		int _citationsCount = -1;
		int _placesCount = -1;

		/// <summary>
		/// Set at the start of each summary pass and read by every child task.
		/// </summary>
		IDataService _dbManager;

		double _averageLifespan = -1;
		IPerson _earliestBirthdate = null;
		IPerson _mostRecentBirthdate = null;

		/// <summary>
		/// Read by the view; any figure may still hold its -1 or null start value while the
		/// background pass is running.
		/// </summary>
		internal string CurrentFtmFile { get { return _currentFtmFile; } }
		internal int PersonCount { get { return _personCount; } }
		internal int SurnameCount { get { return _surnameCount; } }
		internal int GenerationCount { get { return _generationCount; } }
		internal int MarriageCount { get { return _marriageCount; } }
		internal int PlacesCount { get { return _placesCount; } }
		internal int SourcesCount { get { return _sourcesCount; } }
		internal int SourceTemplateCount { get { return _sourceTemplateCount; } }
		internal int CitationsCount { get { return _citationsCount; } }
		internal int MediaCount { get { return _mediaCount; } }
		internal int FactCount { get { return _factCount; } }
		internal double AverageLifespan { get { return _averageLifespan; } }
		internal IPerson EarliestBirthdate { get { return _earliestBirthdate; } }
		internal IPerson MostRecentBirthdate { get { return _mostRecentBirthdate; } }

		private void UpdateSummaryDisplay(IDataService dbManager)
		{
			_dbManager = dbManager;

			// Without a file name nothing is loaded and every figure stays at its start value.
			if (_currentFtmFile != null)
			{
				FileInfo info = new FileInfo(_currentFtmFile);
				IPerson homePerson = _dbManager.People.Get(_dbManager.HomePerson);
				IPerson currentPerson = _dbManager.People.Get(_dbManager.CurrentPerson);

				// File details are shown at once on the calling thread, before any count is
				// computed.
				this.View.DisplayFileInfo(info);

				// The token is passed only to the outer StartNew, so cancelling keeps the whole
				// pass from starting if it has not begun yet; the child tasks take no token.
				var token = _fileInfoTokenSource.Token;
				Task.Factory.StartNew(() =>
				{
					try
					{
					// WaitAll blocks the outer task until all eleven children finish; if any child
					// throws, WaitAll throws an AggregateException, but the finally block still
					// runs. Each child refreshes the view after its own store, so refreshes come
					// once per figure in no fixed order.
					Task.WaitAll(
						Task.Factory.StartNew(() =>
						{
							_personCount = _dbManager.People.Count;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_marriageCount = _dbManager.MarriageCount;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							// Generations are counted from the home person's ID.
							_generationCount = _dbManager.GetGenerationCount(_dbManager.People.Get(_dbManager.HomePerson).ID);
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_placesCount = _dbManager.Places.Count;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_mediaCount = _dbManager.Media.Count;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_factCount = _dbManager.Facts.Count;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_sourcesCount = _dbManager.MasterSources.Count;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							// Set to 0 first so the view sees 0 rather than -1 once this child
							// starts; if _dbManager or its NextDB is null the count falls back to
							// 0.
							_sourceTemplateCount = 0;
							int? count = ((DataManager)_dbManager)?.NextDB?.DbMasterSourceManager.GetCountWithSourceTypeFilter();
							_sourceTemplateCount = count ?? 0;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_citationsCount = _dbManager.Citations.Count;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							// Lifespan and both birth-date people come from the same DataManager
							// and are stored together before a single view refresh.
							_averageLifespan = ((DataManager)_dbManager).AverageLifespan;
							_earliestBirthdate = ((DataManager)_dbManager).EarliestBirthDate;
							_mostRecentBirthdate = ((DataManager)_dbManager).MostRecentBirthDate;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent),
						Task.Factory.StartNew(() =>
						{
							_surnameCount = _dbManager.SurnameCount;
							this.View.LoadFileStatistics();
						}, TaskCreationOptions.AttachedToParent)
					);
					}
					finally
					{
					// Runs whether or not a child failed: the view is told the pass is over, the
					// date hash is cleared, and the people cache is flushed for display when
					// People implements ICaching.
					this.View.FinalizeStatistics();

					FTM.Data.DB.DateExtensions.ClearDateHash();
                    (_dbManager.People as ICaching)?.FlushCache(FlushOption.FlushDisplay);
					}
				}, token);
			}
		}
		public void Deactivating()
		{
			_fileInfoTokenSource.Cancel();
		}

		public void Activating(string fileName)
		{
			// A fresh source each time, since Deactivating may have cancelled the previous one.
			_fileInfoTokenSource = new CancellationTokenSource();
			_currentFtmFile = fileName;

			// Every figure goes back to its start value so the view shows nothing left over from
			// the previous file.
			_personCount = -1;
			_marriageCount = -1;
			_surnameCount = -1;
			_generationCount = -1;
			_sourcesCount = -1;
			_sourceTemplateCount = -1;
			_citationsCount = -1;
			_mediaCount = -1;
			_factCount = -1;
			_placesCount = -1;
			_earliestBirthdate = null;
			_mostRecentBirthdate = null;
			_averageLifespan = -1;

			var service = this.WorkItem.Services.Get<IDataService>();
			UpdateSummaryDisplay(service);
        }

		/// <summary>
		/// Reads the read-only flag from the current IDataService service on every call.
		/// </summary>
		internal bool IsReadOnly()
		{
			var service = this.WorkItem.Services.Get<IDataService>();
            return service.IsReadOnly;
        }
    }
}
