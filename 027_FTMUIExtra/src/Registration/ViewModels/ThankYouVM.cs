/*
 * Final registration step showing the message the dialog fills in when the step is entered. Its
 * close command opens the about-TreeVault step when a cloud sync service from the work item
 * reports a login and the ShowAboutTVWebView setting is still on. The setting is turned off and
 * saved first, so later closes skip that step. In every other case it asks the dialog to close.
 */
using FTM.Shared;
using FTM.Shared.ViewModels;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using Sync.JALTALOR;
using Sync.SMK;


namespace FTM.UI.Extra.Registration.ViewModels
{
	public class ThankYouVM : RegistrationBaseVM, IWorkItemDependency
	{
		private string _thankYouMessage;
		private WorkItem _workItem;

		public override RegistrationSteps ImplementedStep { get { return RegistrationSteps.ThankYou; } }


		public ThankYouVM(IRegistrationSharedContext c, WorkItem workItem)
			: base(c)
		{
			WorkItem = workItem;
		}

		public WorkItem WorkItem
		{
			get
			{
				return _workItem;
			}
			set
			{
				_workItem = value;
			}
		}

		public string ThankYouMessage
		{
			get
			{
				return _thankYouMessage;
			}
			set
			{
				_thankYouMessage = value;
				RaisePropertyChanged("ThankYouMessage");
			}
		}

		public override void Show()
		{

		}

		public override void Hide()
		{

		}

		public RelayCommand CloseCommand
		{
			get
			{
				return _closeCommand ??
						 (_closeCommand = new RelayCommand(CloseExecute));
			}
		}

		protected virtual void CloseExecute()
		{
			// The work item or its services may be absent, in which case null-conditional access
			// yields no service and the dialog simply closes.
			ICloudSyncService syncService = WorkItem?.Services?.Get<ICloudSyncService>();
			if (syncService != null && syncService.IsLoggedIn && FTM.Shared.Settings.Default.ShowAboutTVWebView)
			{
				FTM.Shared.Settings.Default.ShowAboutTVWebView = false;
				FTM.Shared.Settings.Default.Save();

				this._sharedContext.Go(RegistrationSteps.WebViewAboutTreeVault);
			}
			else
			{
				this._sharedContext.Go(RegistrationSteps.CloseDialog);
			}
		}

		FTM.Shared.RelayCommand _closeCommand;
	}


}
