/*
 * Holds the sender person and display name for tree sharing, starting from the sharing service's
 * own person id and letting the user pick another person through a find-person dialog. Both paths
 * go through UpdateSender, which falls back to the tree owner's name when the id is not positive.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.Shared.ViewModels;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.TreeSharingModule
{
  class SenderViewModel : ViewModelBase
  {
    private WorkItem _workItem;
    private ITreeVaultSharingService _treeVaultSharingService;

    [SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public SenderViewModel(WorkItem workItem)
    {
      _workItem = workItem;
      // The registered base service is cast to the full sharing interface, which provides
      // YourselfPersonId and TreeInfo.
      _treeVaultSharingService = (ITreeVaultSharingService)_workItem.Services.Get<ITreeVaultSharingBaseService>();

      UpdateSender(_treeVaultSharingService.YourselfPersonId);
    }


    /// <summary>
    /// person who is sender of Tree shared facts 
    /// </summary>
    public IPerson SenderPerson
    {
      get { return Get<IPerson>("SenderPerson"); }
      private set { Set<IPerson>(value, "SenderPerson"); }
    }

    public string SenderName
    {
      get { return Get<string>("SenderName"); }
      private set { Set<string>(value, "SenderName"); }
    }


    [SuppressMessage("ReSharper", "ObjectCreationAsStatement")]
    public System.Windows.Input.ICommand FindPersonCommand
    {
      // The command is built through CreateCommand only when Get finds none under this name.
      get { return Get<System.Windows.Input.ICommand>("FindPersonCommand") ?? CreateCommand(FindPersonExecute, propertyName: "FindPersonCommand"); }
    }


    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void FindPersonExecute()
    {
      // Any failure opening the dialog or loading the person is swallowed, leaving the current
      // sender in place.
      try
      {
        // The dialog runs as a child of the currently active work item, not of this view model's
        // own.
        var wi = ((WorkItemActivationService)_workItem.Services.Get<IWorkItemActivationService>(true)).ActiveWorkItem;
        var cwi = wi.WorkItems.AddNew<ControlledWorkItem<FindPersonDialogController>>();
        cwi.Controller.Person = null;
        cwi.Run();

        // When no person is chosen, Person stays null and the sender is unchanged.
        if (cwi.Controller.Person != null)
        {
          PersonID personId = cwi.Controller.Person?.ID ?? new PersonID();
          UpdateSender((int)personId);
        }
      }
      catch (Exception)
      {
      }
    }


    private void UpdateSender(int senderPersonId)
    {
      // Example: an id of 0 clears SenderPerson and shows TreeInfo's Owner as the name; a null
      // TreeInfo gives a null name.
      if (senderPersonId > 0)
      {
        var dataSvc = _workItem?.Services.Get<IDataService>();
        // People is cast to the integral-id manager so the person can be fetched by the int id.
        SenderPerson = ((Manager2IntegralID<IPerson, PersonData>)dataSvc.People).Get(senderPersonId);
        SenderName = SenderPerson?.Name?.ToString();
      }
      else
      {
        SenderPerson = null;
        SenderName = _treeVaultSharingService.TreeInfo?.Owner;
      }
    }

  }
}
