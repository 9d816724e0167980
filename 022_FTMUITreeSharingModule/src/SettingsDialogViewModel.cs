/*
 * Backs a settings dialog whose OK command stores the chosen sender person in the work item's
 * tree-vault sharing service and then asks the view to close. The constructor keeps the work item
 * for that lookup, builds the sender view model from it and starts with MatchGuest on.
 */
using System;
using System.Windows;
using FTM.Shared.ViewModels;
using FTM.Shared;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using FTM.UI.Common;

namespace FTM.UI.TreeSharingModule
{
    class SettingsDialogViewModel : ViewModelBase, IDialogViewModel
    {
        private WorkItem _workItem;
        public SettingsDialogViewModel(WorkItem wi)
        {
            _workItem = wi;
            this.Sender = new SenderViewModel(wi);
            this.MatchGuest = true;
        }

        public SenderViewModel Sender { get; }

        public bool MatchGuest { get => Get<bool>(); set => Set(value); }
 
        public ICommand OKCommand 
            => Get<ICommand>() ?? CreateCommand(OKExecute);

        private void OKExecute()
        {
            // With no sender chosen the service is left unchanged, yet the dialog still closes
            // with a true result.
            if (Sender.SenderPerson != null)
            {
                ((global::FTM.UI.Common.Services.ITreeVaultSharingService)_workItem.Services.Get<global::TaldaTor.Shared.Interfaces.ITreeVaultSharingBaseService>())
                    .YourselfPersonId = (int)Sender.SenderPerson.ID;
            }

            CloseRequest?.Invoke(this, true);            
        }

        public IntPtr OwnerHandle { get; set; }
        public IntPtr Handle { get; set; }
        public event EventHandler<bool?> CloseRequest;
        public event EventHandler<Action> InvokeInUIThreadRequest;
        public void OnDialogClosed() { }
        public void OnDialogShown() { }
    }
}
