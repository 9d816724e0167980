/*
 * View model for a dialog that lists the user's shared trees and runs a job on the selected one.
 * Construction starts an unawaited load of the shared-document list into Trees; when it ends,
 * CanEdit enables the command. The command sets the cloud service's region to the tree's region,
 * creates and commits a read-only shared tree job, and resets the region. It then reloads the list
 * while keeping the selection. Selecting a tree copies its dates into string properties, and one
 * cancellation source, cancelled on close, stops whichever load or job is pending.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Sync.JALTALOR;
using Sync.JALTALOR.CloudServices;
using Sync.JALTALOR.SydeNor.Model;
using Sync.JALTALOR.Services;
using ICloudSyncService = Sync.JALTALOR.ICloudSyncService;
using IDataService = TaldaTor.Shared.Interfaces.IDataService;
using IUserProfileService = Sync.JALTALOR.IUserProfileService;

namespace FTM.UI.Extra
{
  public class UpdateDocViewedDateViewModel : ViewModelBase, IDialogViewModel
  {
    private WorkItem WorkItem { get; }
    private FTM.Data.DataManager DataManager { get; }
    private ICloudSyncService CloudService { get; }
    private IUserProfileService UserProfileService { get; }
    private IStickyNoteSyncService StickyNoteSyncService { get; }
    
    public event EventHandler<bool?> CloseRequest = delegate { };
    public event EventHandler<Action> InvokeInUIThreadRequest = delegate { };

    public UpdateDocViewedDateViewModel(WorkItem wi, IntPtr ownerHandle)
    {
      WorkItem = wi;
      OwnerHandle = ownerHandle;

      // This is an explicit cast, so a data service of another type throws InvalidCastException in
      // the constructor.
      DataManager = (FTM.Data.DataManager)WorkItem.RootWorkItem.Services.Get<IDataService>();
      CloudService = WorkItem.RootWorkItem.Services.Get<Sync.JALTALOR.ICloudSyncService>();
      UserProfileService = CloudService?.GetUserProfileService();

      Trees = new ObservableCollection<ComboItem<string>>();

      _cts = new CancellationTokenSource();
      Init(_cts.Token);
    }

    private async void Init(CancellationToken token)
    {
      try
      {
        await UpdateAsync(token);
      }
      catch (OperationCanceledException) { }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
        CloseRequest?.Invoke(this, false); return;
      }
      finally
      {
        // The finally block runs even after an error has requested close, so CanEdit is set true
        // in every outcome.
        CanEdit = true;
      }
    }

    private async Task UpdateAsync(CancellationToken token)
    {
      // Read before the list is rebuilt so the same tree can be reselected by Id afterwards.
      var selectedTreeId = SelectedTree?.Id;
      var treeList = await UserProfileService.GetListOfSharedDocumentsAsync(token);
      Trees.Clear();
      foreach (var item in treeList.Documents)
      {
        Trees.Add(new ComboItem<string>(item.DocName, item.SyncId)
        {
          DocCreationDate = item.DocCreationDate,
          DocModifyDate = item.DocModifyDate,
          DocViewedDate = item.DocViewedDate,
          DocRegion = item.Region
        });
      }

      // Example: if tree "B" was selected and the new list holds "A" and "C", SelectedTree becomes
      // null and the command is disabled. With no prior selection the first tree is chosen, or
      // null for an empty list.
      if (string.IsNullOrEmpty(selectedTreeId))
      {
        SelectedTree = Trees.FirstOrDefault();
      }
      else
      {
        SelectedTree = Trees.FirstOrDefault(t => selectedTreeId == t?.Id);
      }
    }

    #region Commands

    private RelayCommand _touchTreeCommand;
    public RelayCommand TouchTreeCommand => _touchTreeCommand ??
      (_touchTreeCommand = new RelayCommand(TouchTreeExecute, TouchTreeCanExecute));

    private CancellationTokenSource _cts;

    private async void TouchTreeExecute()
    {
      var ct = _cts.Token;

      CanEdit = false;
      try
      {
        // Id and region are read before any await, so the job uses the tree that was selected when
        // the command ran.
        var docId = SelectedTree.Id;
        // The region applies only for the job; the outer finally restores it even when creating or
        // committing the job fails.
        CloudService?.SetUserRegion(SelectedTree.DocRegion);
        try
        {
          Exception exception = null;
          var job = await FtmJobService.CreateReadonlySharedTreeJob(docId, ct);
          try
          {
            await job.Commit(ct);
          }
          catch (Exception ex)
          {
            // The exception is captured so DisposeAsync learns the commit failed, and on success
            // it receives null. `throw;` rethrows with the stack intact. If job creation itself
            // throws, there is no job to dispose.
            exception = ex;
            throw;
          }
          finally
          {
            await job.DisposeAsync(exception);
          }
        }
        finally
        {
          CloudService?.ResetRegion();
        }
        
        MessageBox.Show("Success.");

        // The list is reloaded so the displayed dates come from data fetched after the commit.
        await UpdateAsync(ct);
      }
      catch (OperationCanceledException) { }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString());
      }

      // Re-enables the command after success, failure or cancellation.
      CanEdit = true;
    }

    private bool TouchTreeCanExecute()
    {
      return CanEdit && SelectedTree != null;
    }


    #endregion

    /// <summary>
    /// Item in the tree list. Name and Id are fixed at construction, while the dates and region are
    /// copied in from the shared-document entry.
    /// </summary>
    public class ComboItem<T>
    {
      public string Name { get; }
      public T Id { get; }

      public ComboItem(string name, T id)
      {
        Name = name;
        Id = id;
      }

      public DateTime? DocCreationDate { get; set; }
      public DateTime? DocModifyDate { get; set; }
      public DateTime? DocViewedDate { get; set; }
      public string DocRegion { get; set; }
    }

    public ComboItem<string> SelectedTree
    {
      get => Get<ComboItem<string>>(nameof(SelectedTree));
      set
      {
        if (Set(value, nameof(SelectedTree)))
        {
          // Dates are formatted with DateTime.ToString in the current culture; a null date or a
          // null selection shows an empty string.
          DocCreationDate = value?.DocCreationDate?.ToString() ?? string.Empty;
          DocModifyDate = value?.DocModifyDate?.ToString() ?? string.Empty;
          DocViewedDate = value?.DocViewedDate?.ToString() ?? string.Empty;
          TouchTreeCommand.RaiseCanExecuteChanged();
        }
      }
    }

    public ObservableCollection<ComboItem<string>> Trees { get; }

    public bool CanEdit
    {
      get => Get<bool>(nameof(CanEdit));
      private set
      {
        if (Set(value, nameof(CanEdit)))
          TouchTreeCommand.RaiseCanExecuteChanged();
      }
    }

    public string DocCreationDate
    {
      get => Get<string>(nameof(DocCreationDate));
      private set { Set(value, nameof(DocCreationDate)); }
    }

    public string DocModifyDate
    {
      get => Get<string>(nameof(DocModifyDate));
      private set { Set(value, nameof(DocModifyDate)); }
    }

    public string DocViewedDate
    {
      get => Get<string>(nameof(DocViewedDate));
      private set { Set(value, nameof(DocViewedDate)); }
    }

    public IntPtr OwnerHandle { get; set; }
    public IntPtr Handle { get; set; }

    public void OnDialogShown() { }

    public void OnDialogClosed()
    {
      // Cancels a pending load or job, whose OperationCanceledException is then swallowed; the
      // job's disposal and region reset still run in their finally blocks.
      _cts.Cancel();
    }
  }
}
