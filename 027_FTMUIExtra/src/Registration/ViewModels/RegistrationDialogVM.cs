/*
 * Drives the registration dialog as a step machine: the constructor builds one view model per
 * RegistrationSteps value and stores it in _stepsLocator, then Go picks the step that
 * CurrentStepVM shows. Steps call back through IRegistrationSharedContext to move on, read shared
 * credentials and raise alerts. Switching steps hides the old one, records it for Back and copies
 * its login state. Entering ThankYou compares registration status captured at construction with
 * the current status, then either builds the message or closes at once. CloseDialogView is raised
 * when the dialog should go away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Extra.Properties;
using InstallerLib.Registration;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.LocationConfiguration;


namespace FTM.UI.Extra.Registration.ViewModels
{
	public class RegistrationDialogVM : ViewModelBase, IRegistrationSharedContext
	{
		public Microsoft.Practices.CompositeUI.WorkItem WorkItem
		{
			private get
			{
				return _workItem;
			}
			set
			{
				// Pushes the new work item into every step that depends on one. During
				// construction the dictionary is still empty, so steps get it from their
				// constructors instead.
				foreach (IWorkItemDependency item in _stepsLocator.Values.OfType<IWorkItemDependency>())
				{
					item.WorkItem = value;
				}
				_workItem = value;
			}
		}

		internal LoginState FenberaLoginState { get; set; }
		internal LoginState FSLoginState { get; set; }
		internal LoginState TVLoginState { get; set; }

		#region TreeVault registration

		public void OnTreeVaultRegistrationConnected()
		{
			step6?.OnTreeVaultRegistrationConnected();
		}

		#endregion

		#region Credentials

		/// <summary>
		/// Copies the login state of the step being left into the matching field, so the ThankYou
		/// check sees how earlier login steps ended. Other step types leave all three fields
		/// untouched.
		/// </summary>
		private void UpdateFenberaOrFSLoginState()
		{
			if (_currentStepVM is LoginVM loginVm)
			{
				FenberaLoginState = loginVm.LoginState;
			}
			else if (_currentStepVM is FSLoginVM fsLoginVm)
			{
				FSLoginState = fsLoginVm.LoginState;
			}
			else if (_currentStepVM is TreeVaultLoginVM tvLoginVm)
			{
				TVLoginState = tvLoginVm.LoginState;
			}
		}

		#endregion

		#region Navigation

		public RegistrationBaseVM CurrentStepVM
		{
			get { return _currentStepVM; }
			private set
			{
				if (_currentStepVM == value)
					return;

				// Runs before _currentStepVM changes so that it reads the outgoing step.
				UpdateFenberaOrFSLoginState();

				if (_currentStepVM != null)
				{
					_currentStepVM.Hide();
					// Remembers the outgoing step so that Back can return to it.
					_prevStep = _currentStepVM.ImplementedStep;
				}

				_currentStepVM = value;

				if (_currentStepVM != null)
				{
					if (_currentStepVM.ImplementedStep == RegistrationSteps.ThankYou)
					{
						// Index 0 is the Fenbera subscription and index 1 the FamilySearch
						// registration, matching PreviousRegState taken in the constructor.
						CurrentRegState[0] = RegistrationTools.FenberaAccountHasSubscription();
						CurrentRegState[1] = RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.FamilySearchRegistered;

						ThankYouState state = ThankYouState.None;
						// A service counts only if it became active during this dialog (or
						// registration is manual) and its login step ended connected. For example,
						// with no subscription before, one now, FenberaLoginState Connect and
						// FamilySearch unchanged, state is FenberaOnly and the message names only
						// Fenbera.com.
						if (CurrentRegState[0] && (!PreviousRegState[0] || IsManualRegistration) && FenberaLoginState == LoginState.Connect)
							state |= ThankYouState.FenberaOnly;
						if (CurrentRegState[1] && (!PreviousRegState[1] || IsManualRegistration) && FSLoginState == LoginState.Connect)
							state |= ThankYouState.FSOnly;


						(bool none, bool both, bool anc, bool fs) = (state == ThankYouState.None, state == ThankYouState.Both, state == ThankYouState.FenberaOnly, state == ThankYouState.FSOnly);
						if (none)
						{
							// With nothing new to thank for, CloseView sets CurrentStepVM to null
							// and re-enters this setter, which hides ThankYou and raises the
							// change events. The outer call then returns without showing it.
							CloseView();
							return;
						}
						else
						{
							// Both yields "Fenbera.com and FamilySearch"; FenberaOnly or FSOnly
							// yields just the one name.
							var val = ((both || anc) ? "Fenbera.com" : "") + (both ? " and " : "") + ((both || fs) ? "FamilySearch" : "");
							if (_currentStepVM is ThankYouVM vm)
								vm.ThankYouMessage = string.Format(Resources.Step3Text, val);
						}
					}

					_currentStepVM.Show();
				}

				RaisePropertyChanged("CurrentStepVM");
				RaisePropertyChanged("Title");
			}
		}

		public string Title
		{
			get
			{
				// Uses the current step's title, or the generic registration title while no step
				// is shown.
				return _currentStepVM?.Title ?? Resources.FTM_Registration;
			}
		}

		#endregion

		#region LoginStatus

		public string FenberaLogin { get; set; }
		public string FenberaPassword { get; set; }
		public bool AllowToSaveFenberaCredentials
		{
			get
			{
				return _allowToSaveFenberaCredentials;
			}
			set
			{
				_allowToSaveFenberaCredentials = value;
			}
		}

		public bool NewFenberaAccount { get; set; }

		public string TreeVaultLogin { get; set; }
		public string TreeVaultPassword { get; set; }
		public bool AllowToSaveTreeVaultCredentials
		{
			get
			{
				return _allowToSaveTreeVaultCredentials;
			}
			set
			{
				_allowToSaveTreeVaultCredentials = value;
			}
		}

		public string FamilySearchLogin { get; set; }
		public string FamilySearchPassword { get; set; }
		public bool AllowToSaveFamilySearchCredentials
		{
			get
			{
				return _allowToSaveFamilySearchCredentials;
			}
			set
			{
				_allowToSaveFamilySearchCredentials = value;
			}
		}

		public bool NewFamilySearchAccount { get; set; }

		#endregion

		#region RegisterState

		public bool Register { get; set; }
		public bool IsManualRegistration { get; set; }
		private bool _allowToSaveFenberaCredentials = true;
		private bool _allowToSaveTreeVaultCredentials = true;
		private bool _allowToSaveFamilySearchCredentials = true;

		#endregion

		public RegistrationDialogVM(RegistrationSteps firstStep, Microsoft.Practices.CompositeUI.WorkItem workItem, bool isPinnedStep = false)
		{
			// Set before any step exists, so only the field is stored here.
			WorkItem = workItem;

			RegistrationVM regVM = new RegistrationVM(this);
			_stepsLocator[regVM.ImplementedStep] = regVM;

			LinkToDNA_VM linkToDna = new LinkToDNA_VM(this);
			_stepsLocator[linkToDna.ImplementedStep] = linkToDna;

			// Snapshot of registration status before the dialog starts, compared later on entering
			// ThankYou.
			if (RegistrationTools.FenberaAccountHasSubscription())
				PreviousRegState[0] = true;

			LoginVM loginVm = new LoginVM(this, WorkItem);
			_stepsLocator[loginVm.ImplementedStep] = loginVm;

			FSLoginVM fsLoginVm = new FSLoginVM(this, WorkItem);
			_stepsLocator[fsLoginVm.ImplementedStep] = fsLoginVm;

			ThankYouVM thankYouVM = new ThankYouVM(this, WorkItem);
			_stepsLocator[thankYouVM.ImplementedStep] = thankYouVM;

			PreviewTreeVaultVM previewTreeVaultVM = new PreviewTreeVaultVM(this);
			_stepsLocator[previewTreeVaultVM.ImplementedStep] = previewTreeVaultVM;

			TreeVaultLoginVM tvLoginVM = new TreeVaultLoginVM(this, WorkItem);
			_stepsLocator[tvLoginVM.ImplementedStep] = tvLoginVM;
			// Kept in a field so that OnTreeVaultRegistrationConnected can be forwarded to it.
			step6 = new TreeVaultWebViewRegisterVM(this, WorkItem);
			_stepsLocator[step6.ImplementedStep] = step6;

			WebViewAboutTreeVaultVM webViewAboutTreeVaultVM = new WebViewAboutTreeVaultVM(this);
			_stepsLocator[webViewAboutTreeVaultVM.ImplementedStep] = webViewAboutTreeVaultVM;
			TreeVaultAfterCreateAccountVM treeVaultAfterCreateAccountVM = new TreeVaultAfterCreateAccountVM(this);
			_stepsLocator[treeVaultAfterCreateAccountVM.ImplementedStep] = treeVaultAfterCreateAccountVM;

			ConnectToTreeVaultVM connectToTreeVaultVM = new ConnectToTreeVaultVM(this, WorkItem);
			_stepsLocator[connectToTreeVaultVM.ImplementedStep] = connectToTreeVaultVM;

			PreviousRegState[1] = RegistrationTools.FamilySearchRegistrationResult == FSRegistrationResult.FamilySearchRegistered;

			// When pinned, firstStep must be a registered step or the indexer throws
			// KeyNotFoundException. Pinning happens before Go, so the step is already pinned when
			// it is shown.
			if (isPinnedStep)
				_stepsLocator[firstStep].Pin();

			Go(firstStep);
		}

		public event Action CloseDialogView = null;
		public event Action<string> ShowAlert = null;

		/// <summary>
		/// Clearing the step hides it and captures its login state before the view closes; always
		/// returns true.
		/// </summary>
		public bool OnDialogViewClosing()
		{
			CurrentStepVM = null;
			return true;
		}

		private void CloseView()
		{
			CurrentStepVM = null;
			CloseDialogView?.Invoke();
		}

		/// <summary>
		/// Используется для перехода из одного состояния диалога в другое
		/// </summary>
		public void Go(RegistrationSteps nextStep)
		{
			// A close request from a pinned step closes at once. Otherwise the first close from a
			// step other than the enum's zero value is redirected to ThankYou. A later close, or
			// one from the zero-value step, closes the dialog; in the zero-value case it also
			// disables the TreeVaultRegistrationConnected command when a work item is set.
			if (nextStep == RegistrationSteps.CloseDialog)
			{
				if (CurrentStepVM.IsPinned)
				{
					CloseView();
					return;
				}
				RegistrationSteps? prevStep = CurrentStepVM?.ImplementedStep;

				if (!_thankYouMessageWasShown && prevStep != 0)
				{
					nextStep = RegistrationSteps.ThankYou;
				}
				else
				{
					if (WorkItem != null)
						if (prevStep == 0)
							WorkItem.Commands["TreeVaultRegistrationConnected"].Status = CommandStatus.Disabled;
					CloseView();
					return;
				}
			}

			// Marks ThankYou as shown so that the next CloseDialog request really closes.
			if (nextStep == RegistrationSteps.ThankYou)
				_thankYouMessageWasShown = true;

			// StartTrial and FsCreateFreeAccount only open a browser page and leave the current
			// step unchanged.
			if (nextStep == RegistrationSteps.StartTrial)
			{
				FTM.Shared.Utils.OpenUrlInBrowser(TrialUtils.GetTrialLink());
				return;
			}
			if (nextStep == RegistrationSteps.FsCreateFreeAccount)
			{
				FTM.Shared.Utils.OpenUrlInBrowser(((ILocationSet)LocationProvider.Current).RegistrationFamilySearchWebPageURL.AbsoluteUri);
				return;
			}

			// Steps with no registered view model are ignored.
			if (!_stepsLocator.ContainsKey(nextStep))
				return;
			CurrentStepVM = _stepsLocator[nextStep];
		}

		/// <summary>
		/// Используется при запуске с Пина.
		/// </summary>
		public void Pin(RegistrationSteps step)
		{
			// Switches to the step if needed and then pins it; the step must be registered or the
			// indexer throws.
			if (CurrentStepVM != _stepsLocator[step])
				CurrentStepVM = _stepsLocator[step];
			CurrentStepVM.Pin();
		}

		/// <summary>
		/// Вернуть предыдущий шаг.
		/// </summary>
		public void Back()
		{
			// _prevStep is the step left most recently, so two Back calls return to the start.
			// After going from A to B, Back goes to A and sets _prevStep to B.
			if (_prevStep == null)
				return;
			Go(_prevStep.Value);
		}

		public void ShowAlertMessage(string message)
		{
			ShowAlert?.Invoke(message);
		}

		public void SwitchToLoggingInOnlyMode()
		{
			Go(RegistrationSteps.SignIn);
		}

		RegistrationSteps? _prevStep;
		RegistrationBaseVM _currentStepVM;

		#region State

		private bool _thankYouMessageWasShown;

		/// <summary>
		/// Состояния Fenbera и FamilySearch
		/// </summary>
		internal bool[] PreviousRegState = new bool[2];
		/// <summary>
		/// Состояния Fenbera и FamilySearch
		/// </summary>
		internal bool[] CurrentRegState = new bool[2];
		private Dictionary<RegistrationSteps, RegistrationBaseVM> _stepsLocator = new Dictionary<RegistrationSteps, RegistrationBaseVM>();
		private Microsoft.Practices.CompositeUI.WorkItem _workItem;
		private TreeVaultWebViewRegisterVM step6;

		/// <summary>
		/// Flags combined with |=; Both equals FenberaOnly | FSOnly, so setting both flags yields
		/// Both.
		/// </summary>
		private enum ThankYouState
		{
			/// <summary>
			/// State == (None)
			/// </summary>
			None = 0,
			/// <summary>
			/// State == (Fenbera)
			/// </summary>
			FenberaOnly = 0x1,
			/// <summary>
			/// State == (FamilySearch)
			/// </summary>
			FSOnly = 0x2,
			/// <summary>
			/// State == (Fenbera and FamilySearch)
			/// </summary>
			Both = 0x3,
		}

		#endregion
	}
}
