/*
 * Supplies the find-source dialog with its data and actions. Each list loader caches its result in
 * a field, so the first call fetches and later calls only report the count; Dispose releases the
 * cached lists. Remembered citations and people are read from root work item state and fetched
 * again by ID from the data service. Citation lists are built on a worker thread with formatted
 * display text, and media linking is checked against the source's existing media before the dialog
 * links it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Data.Sort;
using FTM.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
  public class FindSourceDialogPresenter : Presenter<IFindSourceDialog>
  {
    [ServiceDependency]
    public IDataService DataService { get; set; }

    public ICitation LastLinkedCitation
    {
      get
      {
        if(WorkItem == null)
          return null;

        // The stored object is used only for its ID; the returned citation is the one the data
        // service currently holds.
        var obj = (ICitation)WorkItem.RootWorkItem.State["LastCitationLinked"];
        return obj == null ? null : DataService.Citations.Get(obj.ID);
      }
    }

    public IPerson LastPersonLinked
    {
      get
      {
        var obj = (IPerson)WorkItem.RootWorkItem.State["LastPersonLinked"];
        return obj == null ? null : DataService.People.Get(obj.ID);
      }
    }

    public IPerson LastSelectedPerson
    {
      get
      {
        var obj = (IPerson)WorkItem.RootWorkItem.State["LastSelectedPersonSourceCitationDialog"];
        return obj == null ? null : DataService.People.Get(obj.ID);
      }
      set { WorkItem.RootWorkItem.State["LastSelectedPersonSourceCitationDialog"] = value; }
    }

    public IMedia Media
    {
      get
      {
	      // Yields the first item of the "SelectedMedia" list, or null when the state is missing,
	      // is not a media list, or is empty.
	      if (this.WorkItem.State?["SelectedMedia"] is IList<IMedia> list && list.Count > 0)
		      return list[0];

	      return null;
      }
    }

    public bool MediaSupressWarnings
    {
      // False unless the state holds a boolean true.
      get { return this.WorkItem.State?["MediaSupressWarnings"] as bool? ?? false; }
    }

    #region All Sources List
    public IList<string> AllList
    {
      get
      {
        if (_allList == null)
        {
          // Starts the task without waiting for it; the field is assigned when that task runs on
          // the thread pool.
          this.GetSourceAll();
        }

        return _allList;
      }
    }

    public Task<int> GetSourceAll()
    {
      if (_allList != null)
      {
        return Task.Factory.StartNew(() => _allList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
      }
      else
      {
        // The list always has a single entry, so the task's result is 1.
        return Task.Factory.StartNew(() =>
        {
          this._allList = new List<string> { GlobalStrings.CategoryAll };
          return _allList.Count;
        }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
      }
    }

    private IList<string> _allList;
    #endregion

    #region MasterSources List

    public IFtmMasterSourceSortedList MasterSourceList
    {
      get { return _masterSourceList; }
    }

    public Task<int> GetMasterSource()
    {
      if (_masterSourceList != null)
      {
        return Task.Factory.StartNew(() => _masterSourceList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
      }
      else
      {
        // Fetches master sources sorted by title; two continuations split the outcomes below.
        var sortedTask = ((IFtmMasterSourceManager)DataService.MasterSources).GetSortedByTitle().IgnoreExceptions();
        // Runs only when the fetch faulted or was cancelled.
        sortedTask.ContinueWith(task =>
        {
          task.Result.Dispose();  // Cleanup anything here.
        }, TaskContinuationOptions.NotOnRanToCompletion);
        // Runs only on success; otherwise this returned task is itself cancelled. Any list already
        // cached is disposed before the new one replaces it.
        return sortedTask.ContinueWith
          (task =>
        {
          IFtmMasterSourceSortedList tmp = task.Result;
          _masterSourceList?.Dispose();
          _masterSourceList = tmp;
          return _masterSourceList.Count;
        }, TaskContinuationOptions.OnlyOnRanToCompletion);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Each cached list is disposed and its field cleared; the all-sources list holds plain
      // strings and needs no release.
      if (disposing)
      {
        if (_repositoryList != null)
        {
          _repositoryList.Dispose();
          _repositoryList = null;
        }

        if (_masterSourceList != null)
        {
          _masterSourceList.Dispose();
          _masterSourceList = null;
        }

        if (_personList != null)
        {
          _personList.Dispose();
          _personList = null;
        }
      }

      base.Dispose(disposing);
    }

    private IFtmMasterSourceSortedList _masterSourceList;
    #endregion

    #region Repository List

    public IFtmRepositorySortedList RepositoryList
    {
      get { return _repositoryList; }
    }

    public Task<int> GetRepository()
    {
      if (_repositoryList != null)
      {
        return Task.Factory.StartNew(() => _repositoryList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
      }
      else
      {
        // Same pattern as GetMasterSource, sorted by name, but with no continuation for the
        // failure case.
        return ((IFtmRepositoryManager)DataService.Repositories).GetSortedByName().IgnoreExceptions().ContinueWith(task =>
        { 
          IFtmRepositorySortedList tmp = task.Result;
          _repositoryList?.Dispose();
          _repositoryList = tmp;
          return _repositoryList.Count;
        }, TaskContinuationOptions.OnlyOnRanToCompletion);
      }
    }

    private IFtmRepositorySortedList _repositoryList;
    #endregion

    #region Person List

    /// <summary>
    /// Gets the person list. Note: Do not call this property if you have not awaited for
    /// GetSourceLinkedPerson() first.
    /// </summary>
    public IFtmSortedList<IPerson> PersonList
    {
      get { return _personList; }
    }

    public Task<int> GetSourceLinkedPerson()
    {
      if (_personList != null)
      {
        return Task.Factory.StartNew(() => _personList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
      }
      else
      {
        // This continuation runs whatever the outcome; reading Result on a faulted or cancelled
        // fetch rethrows, so the returned task then faults.
        return ((IFtmPersonManager)DataService.People).GetSorted().IgnoreExceptions().ContinueWith(task =>
        {
          var tmp = task.Result;
	        _personList?.Dispose();
	        _personList = tmp;
          return _personList.Count;
        });
      }
    }

    private IFtmSortedList<IPerson> _personList;
		#endregion

	  /// <summary>
	  /// Maps the dialog's filter value to the shared enum of the same name; any unmatched value
	  /// falls back to All.
	  /// </summary>
	  private static TaldaTor.Shared.SourceListFilterType ConvertSourceListFilterType(SourceListFilterType listFilter)
	  {
		  switch (listFilter)
		  {
				case SourceListFilterType.All:
				  return TaldaTor.Shared.SourceListFilterType.All;
				case SourceListFilterType.MasterSource:
				  return TaldaTor.Shared.SourceListFilterType.MasterSource;
				case SourceListFilterType.Repository:
				  return TaldaTor.Shared.SourceListFilterType.Repository;
				case SourceListFilterType.LinkedPerson:
				  return TaldaTor.Shared.SourceListFilterType.LinkedPerson;
				default: return TaldaTor.Shared.SourceListFilterType.All;
		  }
	  }

		public Task<Tuple<IList<ICitation>, IFtmCitationTextSortedList>> GetCitationsFromContainer(
		  ICitationContainer container,
			SourceListFilterType srcLstActiveFilter,
			bool bIncludeSourceTitle,
			CancellationToken cancellationToken)
		{
			// Don't create a GeneralCitationContainer here! Just use the citation manager!
		  var citationManager = (container == null) ? DataService.Citations : container.Citations;
		  // With a null container the data service's own citation manager is used; only a
		  // GeneralCitationManager can filter to unlinked citations.
		  GeneralCitationManager generalCm = citationManager as GeneralCitationManager;

		  return Task.Factory.StartNew(() =>
			{
				cancellationToken.ThrowIfCancellationRequested();
				List<ICitation> ret;
			  if (generalCm != null)
			  {
					// Nulls are dropped and duplicates collapse by ID, keeping the first seen: IDs
					// 5, 7, 5 become 5, 7. This also keeps the later ToDictionary from throwing on
					// a repeated key.
					ret = generalCm.GetUnlinkedCitations(ConvertSourceListFilterType(srcLstActiveFilter))
					  .Where(b => b != null)
					  .GroupBy(b => b.ID).Select(b => b.First()).ToList(); 
			  }
			  else
			  {
					ret = citationManager.GetAssociatedCitations().Where(b => b != null)
				    .GroupBy(b => b.ID).Select(b => b.First()).ToList(); 
			  }

				cancellationToken.ThrowIfCancellationRequested();
				// The clone lets page and text be switched on without changing the shared default
				// formatter.
				CitationFormatInfo formatter = (CitationFormatInfo)CitationFormatInfo.Default.Clone();
				formatter.Options &= ~(RtfFormatInfo.FormatOptions.ExcludeSourcePage | RtfFormatInfo.FormatOptions.ExcludeSourceText);
				formatter.DefaultFormat = (bIncludeSourceTitle == true) ? "FRN" : "SLE";
				cancellationToken.ThrowIfCancellationRequested();

				IFtmCitationTextSortedList pcList = null;
				// Display strings are keyed by citation ID and truncated for the list.
				var cString = ret.ToDictionary(c => (int)c.ID, 
					                             c => Utils.TruncateDisplayString(c.ToString(formatter)));
				// Blocks this worker thread until the sorted list is ready; the manager must
				// implement ISortedCitation or the cast throws.
				pcList = ((ISortedCitation)citationManager).CreatePreparedCitationSortedList(cString).Result;
				// A list built after cancellation is disposed before throwing, so it is not left
				// unreleased.
				if(cancellationToken.IsCancellationRequested)
				{
					pcList?.Dispose();
					cancellationToken.ThrowIfCancellationRequested();
				}

				return new Tuple<IList<ICitation>, IFtmCitationTextSortedList>(ret, pcList);
			}, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
		}

		internal Task<bool> LinkMediaToSource(ICitation source)
    {
      RtfFormatInfo formatter = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
      formatter.Options &= ~RtfFormatInfo.FormatOptions.ExcludeSourcePage;
	    // With no source there is nothing to check, so linking is reported as allowed.
	    if(source == null)
		    return Task.Factory.StartNew(() => true, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

			// The source must implement IMediaContainer; any other citation makes this cast throw.
			IMediaContainer mediaContainer = (IMediaContainer)source;
      return ((IMediaManager)mediaContainer.Media).GetSortedAssociatedMedia(false, true).ContinueWith(
        task =>
        {
					bool bLinkAllowed = true;
	        IFtmMediaSortedList list = task.Result;

          // Linking is refused when the selected media item already appears among the source's
          // media; the warning names the item and the source with its page.
          if (this.Media != null && list.Contains((int)this.Media.ID))
          {
            string sSource = source.ToString(formatter);
            IMedia mediaItem = mediaContainer.Media.Get(this.Media.ID);
            string sWarn = string.Format(GlobalStrings.HasAlreadyBeenLinkedTo, mediaItem, sSource);
	          // The warning box is skipped when "MediaSupressWarnings" is set, but the link is
	          // still refused.
	          if(!this.MediaSupressWarnings)
		          MessageBox.Show(sWarn, GlobalStrings.UnableToLinkMediaItem);
            bLinkAllowed = false;
          }
          // The sorted list is released here, so callers only see the boolean.
          list.Dispose();
					return bLinkAllowed;
        });
    }

    #region IEvents
    /// <summary>
    /// Published globally, so subscribers anywhere in the application receive each added citation.
    /// </summary>
    [EventPublication("SourceCitationAdded", PublicationScope.Global)]
    public event EventHandler<EventArgs<ICitation>> SourceAdded;

    internal void OnSourceAdded(ICitation Source)
    {
      // Nothing is raised for a null citation or when no handler is attached.
      if (Source != null && this.SourceAdded != null)
      {
        this.SourceAdded(this, new EventArgs<ICitation>(Source));
      }
    }

    #endregion
  }
}
