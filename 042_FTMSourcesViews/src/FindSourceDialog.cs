/*
 * Opens a source-finding dialog in a modal workspace, hands it the selected citation, person and
 * media, and reads the chosen citation and media back once Show returns. The presenter loads and
 * caches the lists the dialog filters by: a single "all" entry, master sources, repositories and
 * people. It also builds a de-duplicated, formatted citation list on a background task and checks
 * whether the selected media is already linked to a chosen source. Each Get method fills a field
 * that the matching list property exposes, so those properties stay null until their task
 * completes, except AllList, which waits on its own loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using FTM.Data;
using FTM.Shared;
using FTM.Data.Sort;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views
{
   #region Controller

   public class FindSourceDialogController : WorkItemController
   {
      #region Fields

      /// <summary>
      /// Created on the first Run and reused afterwards, so Replacing and Dock are applied only
      /// once per controller.
      /// </summary>
      FindSourceDialog _sourceDialog;
      #endregion

      #region Properties

      public bool Replacing { get; set; }

      [State("SelectedCitation")]
      public ICitation Source { get; set; }

      [State("SelectedPerson")]
      public IPerson SelectedPerson { get; set; }

      public IList<IMedia> Media { get; private set; }

      #endregion

      #region Methods

      public override void Run()
      {
         // A TargetInvocationException anywhere in this block is swallowed, and the later steps
         // are skipped, so Source and Media may keep their earlier values.
         try
         {
            if ( _sourceDialog == null)
            {
               _sourceDialog = WorkItem.Items.AddNew<FindSourceDialog>();
               _sourceDialog.Replacing = Replacing;
               _sourceDialog.Dock = DockStyle.Fill;
            }

            _sourceDialog.Source = Source;
            _sourceDialog.SelectedPerson = SelectedPerson;

            // A citation that holds media supplies its own media and clears the shared
            // "SelectedMedia" entry; otherwise the dialog gets that entry's list, or null if the
            // entry holds something else.
            var mediaContainer = Source as IMediaContainer;

            if (mediaContainer != null)
            {
               WorkItem.State["SelectedMedia"] = null;

               _sourceDialog.Media = mediaContainer.Media.GetAll();
            }
            else
               _sourceDialog.Media = WorkItem.State["SelectedMedia"] as IList<IMedia>;


            WorkItem.Workspaces["ModalWindows"].Show(_sourceDialog);
            // After Show returns, the dialog's citation is published under "SelectedCitation" and
            // copied, with its media, onto this controller.
            WorkItem.State["SelectedCitation"] = _sourceDialog.Source;
            Source = _sourceDialog.Source;
            Media = _sourceDialog.Media;
         }
         catch (TargetInvocationException)
         {
         }
      }
      #endregion
   }
   #endregion

   #region Presenter

   public class FindSourceDialogPresenter : Presenter<IFindSourceDialog>
   {
      #region Fields
      /// <summary>
      /// Holds only the localized "all" category once loaded.
      /// </summary>
      private IList<string> _allList;

      private IFtmMasterSourceSortedList _masterSourceList;
      private IFtmRepositorySortedList _repositoryList;
      private IFtmSortedList<IPerson> _personList;
      IList <IPlace> _placeList;
      #endregion

      #region Properties

      [ServiceDependency]
      public IDataService DataService { get; set; }

      /// <summary>
      /// Re-fetches by ID so callers get the data service's current record rather than the object
      /// kept in root state; null when WorkItem is null or the entry is not a citation.
      /// </summary>
      public ICitation LastLinkedCitation =>
         WorkItem?.RootWorkItem.State["LastCitationLinked"] is ICitation lastCitation
            ? DataService.Citations.Get(lastCitation.ID)
            : null;

      public IPerson LastPersonLinked => WorkItem.RootWorkItem.State["LastPersonLinked"] is IPerson lastPerson
         ?DataService.People.Get(lastPerson.ID)
         :null;

      /// <summary>
      /// First item of the "SelectedMedia" list, or null when that entry is missing, not a media
      /// list, or empty.
      /// </summary>
      public IMedia Media => (WorkItem.State?["SelectedMedia"] as IList<IMedia>)?.FirstOrDefault();



      public IList<string> AllList
      {
         get
         {
            // The first read blocks the calling thread until GetSourceAll finishes.
            if (_allList == null)
               GetSourceAll().Wait();
            return _allList;
         }
      }
      /// <summary>
      /// A cached list is not rebuilt; the task just reports its count, which is 1 after the first
      /// load.
      /// </summary>
      public Task<int> GetSourceAll()
      {
         if (_allList != null)
         {
            return Task.Factory.StartNew(() => _allList.Count);
         }

         return Task.Factory.StartNew(() =>
         {
            _allList = new List<string> { GlobalStrings.CategoryAll };
            return _allList.Count;
         });
      }

      public IFtmMasterSourceSortedList MasterSourceList => _masterSourceList;

      public Task<int> GetMasterSource()
      {
         if (_masterSourceList != null)
         {
            return Task.Factory.StartNew(() => _masterSourceList.Count);
         }
         // With OnlyOnRanToCompletion, a faulted or canceled load leaves _masterSourceList null,
         // so the next call tries again.
         return DataService.MasterSources.GetSortedByTitle().IgnoreExceptions().ContinueWith(task =>
         {
            var list = task.Result;
            _masterSourceList = list;
            return _masterSourceList.Count;
         }, 
         TaskContinuationOptions.OnlyOnRanToCompletion);
      }

      public IFtmRepositorySortedList RepositoryList => _repositoryList;

      public Task<int> GetRepository()
      {
         if (_repositoryList != null)
         {
            return Task.Factory.StartNew(() => _repositoryList.Count);
         }

         return DataService.Repositories.GetSortedByName().IgnoreExceptions().ContinueWith(task =>
         {
            var list = task.Result;
            _repositoryList = list;
            return _repositoryList.Count;
         },
         TaskContinuationOptions.OnlyOnRanToCompletion);
      }
      public IFtmSortedList<IPerson> PersonList => _personList;

      public Task<int> GetSourceLinkedPerson()
      {
         if (_personList != null)
         {
            return Task.Factory.StartNew(() => _personList.Count);
         }

         // Unlike GetMasterSource and GetRepository, this continuation has no
         // OnlyOnRanToCompletion option, so it runs whatever state the load task ends in.
         return DataService.People.GetSorted().IgnoreExceptions().ContinueWith(task =>
         {
            var list = task.Result;
            _personList = list;
            return _personList.Count;
         });
      }
      
      /// <summary>
      /// Maps the view's filter enum onto the shared library's enum member by member; any other
      /// value falls back to All.
      /// </summary>
      static TaldaTor.Shared.SourceListFilterType ConvertSourceListFilterType(SourceListFilterType listFilter)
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

            default:
               return TaldaTor.Shared.SourceListFilterType.All;
         }
      }

      public Task<Tuple<IList<ICitation>, IFtmCitationTextSortedList>> GetCitationsFromContainer(
         ICitationContainer container, SourceListFilterType srcLstActiveFilter, bool bIncludeSourceTitle, CancellationToken cancellationToken)
      {
         // A null container means all citations known to the data service.
         var citationManager = container == null ? DataService.Citations : container.Citations;
         var generalCm = citationManager as GeneralCitationManager;
         return Task.Factory.StartNew(() =>
         {
            cancellationToken.ThrowIfCancellationRequested();
            List<ICitation> lstCitations;
            // Only a GeneralCitationManager applies the filter; other managers return their
            // associated citations and ignore srcLstActiveFilter.
            if ( generalCm != null)
            {
               // Nulls are dropped and duplicates collapsed by ID, keeping the first: IDs 3, 3, 5
               // become 3, 5.
               lstCitations = generalCm.GetUnlinkedCitations(ConvertSourceListFilterType(srcLstActiveFilter))
                  .Where(b => b != null)
                  .GroupBy(b => b.ID)
                  .Select(b => b.First()).ToList();
            }
            else
            {
               lstCitations = citationManager.GetAssociatedCitations()
                  .Where(b => b != null)
                  .GroupBy(b => b.ID)
                  .Select(b => b.First()).ToList();
            }

            // Cancellation is checked between stages so an abandoned search stops before the
            // costly formatting and sorting.
            cancellationToken.ThrowIfCancellationRequested();

            // Cloned so removing options does not change the shared default formatter; the format
            // string depends on bIncludeSourceTitle.
            var formatter = (CitationFormatInfo)CitationFormatInfo.Default.Clone();
            formatter.Options &= ~(RtfFormatInfo.FormatOptions.Prefix | RtfFormatInfo.FormatOptions.UseSpecialDashes);
            formatter.DefaultFormat = bIncludeSourceTitle ? "FRN" : "SLE";

            cancellationToken.ThrowIfCancellationRequested();
            // The ID grouping above keeps the dictionary keys unique, which ToDictionary requires.
            var _allCitations = lstCitations.ToDictionary(c => (int)c.ID,
               c => Utils.TruncateDisplayString(c.ToString(formatter)));
            // Waits on the worker thread for the sorted list, so the outer task completes only
            // once it is built.
            var lst = citationManager.CreatePreparedCitationSortedList(_allCitations).Result;
            cancellationToken.ThrowIfCancellationRequested();
            return Tuple.Create((IList<ICitation>)lstCitations,lst);
         }, cancellationToken);
      }

      /// <summary>
      /// Resolves true when there is no source or the selected media is not already associated with
      /// it; otherwise it shows a message and resolves false.
      /// </summary>
      internal Task<bool> LinkMediaToSource(ICitation source)
      {
         // The formatter is used only to describe the source in the already-linked message.
         var formatter = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
         formatter.Options &= ~RtfFormatInfo.FormatOptions.Prefix;

         if (source == null)
         {
            return Task.Factory.StartNew(() => true);
         }
         // The source must implement IMediaContainer; the cast is direct.
         var mediaContainer = (IMediaContainer)source;
         return mediaContainer.Media.GetSortedAssociatedMedia(false, true, false).ContinueWith(task =>
         {
            var mediaList = task.Result;
            // Membership is checked by the media's integer ID.
            if (Media != null && mediaList.Contains((int)Media.ID))
            {
               var formatString = source.ToString(formatter);
               var media = mediaContainer.Media.Get(Media.ID);
               MessageBox.Show(string.Format(GlobalStrings.HasAlreadyBeenLinkedTo,media, formatString),
                  GlobalStrings.UnableToLinkMediaItem);
               return false;
            }

            return true;
         });
      }
      #endregion

      #region Events

      /// <summary>
      /// Published globally through the event broker under "SourceCitationAdded".
      /// </summary>
      [EventPublication("SourceCitationAdded", PublicationScope.Global)]
      public event EventHandler<EventArgs<ICitation>> SourceAdded;

      /// <summary>
      /// Raises the event only when a citation is given and someone has subscribed.
      /// </summary>
      internal void OnSourceAdded(ICitation Source) 
      {
         if (Source != null && SourceAdded != null)
            SourceAdded(this, new EventArgs<ICitation>(Source));
      }
      #endregion
   }
   #endregion
}
