namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel.ViewModel
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.ComponentModel;
	using System.Text.RegularExpressions;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using FTM.UI.PlanModule.Properties;
	using FTM.Connectivity;
	using FTM.Shared;
	using FTM.Shared.ViewModels;
	using FTM.UI.Common;
	using FTM.Shared.Controls;
	using Microsoft.Practices.CompositeUI;

	/// <summary>
	/// Represents the View Model for the Family Search View Panel.
	/// </summary>
	internal class FamilySearchPanelViewModel : ViewModelBase, INotifyDataErrorInfo
	{
		/// <summary>
		/// Defines the include ancestors got focus command.
		/// </summary>
		private readonly RelayCommand _gotFocusOnIncludeAncestors;

		/// <summary>
		/// Defines the personID got focus command.
		/// </summary>
		private readonly RelayCommand _gotFocusOnPersonID;

		/// <summary>
		/// Defines the login for family search command.
		/// </summary>
		private readonly RelayCommand _loginToFamilySearchCommand;

		/// <summary>
		/// Defines the folder browser command.
		/// </summary>
		private readonly RelayCommand _openFolderBrowserCommand;

		/// <summary>
		/// Parent Window that has opended this panel.
		/// </summary>
		private readonly IWin32Window _parent;

		/// <summary>
		/// Defines the save project command.
		/// </summary>
		private readonly RelayCommand _saveProjectCommand;

		/// <summary>
		/// Defines the service for this panel.
		/// </summary>
		private readonly IFamilySearchPanelService _service;

		/// <summary>
		/// Contains the location of the folder where the application will save the project file.
		/// </summary>
		private string _folderBrowseSelectedPath;

		/// <summary>
		/// Flag indicating that we should include ancestors and descendants.
		/// </summary>
		private bool _includeAncestorsDescendants;

		/// <summary>
		/// Flag indicating the ancestor are kin or just direct parents.
		/// </summary>
		private bool _isCompleteFamilies;

		/// <summary>
		/// Keep the state of the connection.
		/// </summary>
		private bool _isConnected;

		/// <summary>
		/// Keeps the state of logged in.
		/// </summary>
		private bool _isLoggedIn;

		/// <summary>
		/// Keep the state of the UI control busy indicator is disabled.
		/// </summary>
		private bool _isUiEnabled;

		/// <summary>
		/// The describes current user's id.
		/// </summary>
		private string _meIdText;

		/// <summary>
		/// The number of ancestor generations to include in download project.
		/// </summary>
		private int _numberOfAncestorGenerations;

		/// <summary>
		/// The number of descendant generations to include in download project.
		/// </summary>
		private int _numberOfDescendantGenerations;

		/// <summary>
		/// The path where the FTM file will be created.
		/// </summary>
		private string _projectLocationText;

		/// <summary>
		/// The name of the FTM file that we are storing this GEDCOM-X data.
		/// </summary>
		private string _projectNameText;

		/// <summary>
		/// The root ID of the starting point for downloading the tree.
		/// </summary>
		private string _rootIdText;

		/// <summary>
		/// The person name of the starting point for downloading the tree.
		/// </summary>
		private string _rootIdPersonNameText;

		private bool _IsRootIdPersonNameBusy;

		/// <summary>
		/// Flag indicating is login button should be enabled.
		/// </summary>
		private bool _showLoginButton;

		/// <summary>
		/// Indicates that we will start downloading the tree with the current user.
		/// </summary>
		private bool _startWithMe;

		/// <summary>
		/// Flag indicating IS valid number of descendant generations.
		/// </summary>
		private bool _isValidDescendantGenerations;

		/// <summary>
		/// Flag indicating IS valid number of ancestor generations.
		/// </summary>
		private bool _isValidAncestorGenerations;

		/// <summary>
		/// Flag indicating IS valid include Ancestors and Descendants.
		/// </summary>
		private bool _isValidAncestorsDescendants;

		/// <summary>
		/// Stores the custom me caption.
		/// </summary>
		private string _meCaption;

		/// <summary>
		/// Maps property name to messages. Only "RootIdText" is ever added here, and an entry
		/// exists only while that property is invalid.
		/// </summary>
		private readonly Dictionary<string, ICollection<string>> _validationErrors =
			new Dictionary<string, ICollection<string>>();

		/// <summary>
		/// 8 is the 4 + 1 + 3 characters of a hyphenated ID.
		/// </summary>
		private const int kRootIdTextMaxLength = 8;

		private static readonly Regex _rootIdTextValidationRegex = CreateRootIdTextValidationRegex();

		/// <summary>
		/// Starts at 1 to match the constructor's default, so that first assignment does not tick
		/// IncludeAncestorsDescendants.
		/// </summary>
		private int _nenerationsOfDescendantsToInclude = 1;

		#region Ctor/Dtor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="workItem">The w item.</param>
		/// <param name="parent">The parent.</param>
		public FamilySearchPanelViewModel(WorkItem workItem, IWin32Window parent)
		{
			// The service already registered on the WorkItem is reused. Otherwise a new one is
			// created and registered on it.
			_service = workItem.Services.Get<IFamilySearchPanelService>() ?? workItem.Services.AddNew<FamilySearchPanelService, IFamilySearchPanelService>();

			// This runs before the event subscriptions below and before the commands exist. It
			// touches only setters that do not use _saveProjectCommand.
			UpdateFamilySearchModel();

			_service.LoginStateChanged += LoginStateChanged;
			_service.ConnectivityChanged += ConnectionStateChanged;
			_service.ProgramSettingsChanged += PreferencesChanged;
			_service.ClearForms += ClearForms;
			_service.OpenFtmFile += RaiseOpenFtmFile;

			// Notify the dispose of the work item.
			workItem.Terminated += WorkItem_Disposed;

			_parent = parent;

			// Create the command.
			_saveProjectCommand = new RelayCommand(
				SaveProjectExecute,
				SaveProjectCanExecute);

			//Create fob command.
			_openFolderBrowserCommand = new RelayCommand(OpenFolderBrowserExecute);

			// Create the command.
			_loginToFamilySearchCommand = new RelayCommand(LoginToFamilySearchExecute);

			// Create default personID get focus command.  
			_gotFocusOnPersonID = new RelayCommand(GotFocusOnPersonIDExecute);

			// Create get focus for start with me command.
			_gotFocusOnIncludeAncestors = new RelayCommand(GotFocusOnIncludeAncestorsExecute);

			// These setters must run after _saveProjectCommand is created, because StartWithMe and
			// IsUiEnabled call RaiseCanExecuteChanged on it. StartWithMe starts as false, so this
			// assignment runs the setter and clears any RootIdText error.
			StartWithMe = true;
			IsUiEnabled = false;
			NumberOfAncestorGenerations = 1;
			NumberOfDescendantGenerations = 1;
			// The value equals the field's initial 1, so the setter leaves
			// IncludeAncestorsDescendants unchanged.
			GenerationsOfDescendantsToInclude = 1;

			if (string.IsNullOrEmpty(FolderBrowseSelectedPath)) //no previous path
			{
				// Must stay before the path assignment below. The FolderBrowseSelectedPath setter
				// calls ProjectNameLocationChanged, which calls ProjectNameText.Trim() and would
				// throw on a null name. The field is set directly so the name setter does not run
				// yet.
				_projectNameText = string.Empty;
				FolderBrowseSelectedPath = Shared.Settings.Default.ProjectFolder;
			}

			// Check if we are logged in when loading this panel. If we are just update
			// the project tree name and activate panel ui.
			if (_service.FamilySearchServices.IsLoggedIn)
			{
				// This method is async void, so the constructor carries on. IsUiEnabled becomes
				// true only when the tree name has loaded successfully.
				UpdateFamilySearchTreeName();
				ShowLoginButton = false;
			}
			else
			{
				ShowLoginButton = true;
			}


            SetDefaultProjectNameCommand = new RelayCommandEx(ExecuteSetDefaultProjectNameCommand);

            // Requeried once everything above has set the starting state.
            _saveProjectCommand.RaiseCanExecuteChanged();
		}

		#endregion

		#region Properties

		public bool IsValidDescendantGenerations
		{
			get
			{
				return _isValidDescendantGenerations;
			}
			set
			{
				_isValidDescendantGenerations = value;
				RaisePropertyChanged("IsValidAncestorGenerations");
			}
		}

		public bool IsValidAncestorGenerations
		{
			get
			{
				return _isValidAncestorGenerations;
			}
			set
			{
				_isValidAncestorGenerations = value;
				RaisePropertyChanged("IsValidAncestorGenerations");
			}
		}

		public bool IsValidAncestorsDescendants
		{
			get
			{
				return _isValidAncestorsDescendants;
			}
			set
			{
				_isValidAncestorsDescendants = value;
				RaisePropertyChanged("IsValidAncestorsDescendants");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is connected.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is connected; otherwise, <c>false</c>.
		/// </value>
		public bool IsConnected
		{
			get { return _isConnected; }
			set
			{
				_isConnected = value;
				RaisePropertyChanged("IsConnected");
				RaisePropertyChanged("ShowLoginButton");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is logged in.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is logged in; otherwise, <c>false</c>.
		/// </value>
		public bool IsLoggedIn
		{
			get { return _isLoggedIn; }
			set
			{
				_isLoggedIn = value;
				RaisePropertyChanged("IsLoggedIn");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show login].
		/// </summary>
		/// <value><c>true</c> if [show login]; otherwise, <c>false</c>.</value>
		public bool ShowLoginButton
		{
			// Hidden whenever offline, regardless of the stored flag. For this reason IsConnected
			// also raises ShowLoginButton.
			get { return _showLoginButton && _isConnected; }
			set
			{
				_showLoginButton = value;
				RaisePropertyChanged("ShowLoginButton");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to start the download process with the user's ID.
		/// </summary>
		/// <remarks>
		/// If the user ID is selected then hide the person ID controls for selecting the person to
		/// download. Otherwise show the person ID controls.
		/// </remarks>
		/// <value><c>true</c> if [start with me]; otherwise, <c>false</c>.</value>
		public bool StartWithMe
		{
			get
			{
				return this._startWithMe;
			}
			set
			{
				// The guard skips redundant validation. Switching to "me" drops the root ID error.
				// Switching to a person ID checks the current text at once, so an empty or null ID
				// shows an error straight away.
				if (this._startWithMe != value)
				{
					this._startWithMe = value;
					if (this._startWithMe)
					{
						this.ClearRootIdTextValidation();
					}
					else
					{
						this.ValidateRootIdText(this.RootIdText);
					}

					this.RaisePropertyChanged("StartWithMe");
					this.RaisePropertyChanged("StartWithPersonID");
					this._saveProjectCommand.RaiseCanExecuteChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to start the download process with the user entered person ID.
		/// </summary>
		/// <remarks>
		/// If this value is set the application will hide the user controls for using the user ID and show 
		/// the person ID controls for entering the personID.
		/// </remarks>
		/// <value><c>true</c> if [start with person ID]; otherwise, <c>false</c>.</value>
		public bool StartWithPersonID
		{
			get
			{
				// There is no field of its own. StartWithMe raises the change notification for
				// both properties.
				return !this.StartWithMe;
			}
			set
			{
				this.StartWithMe = !value;
			}
		}

		/// <summary>
		/// Gets or sets the caption for the Me (x id) according to the user's preselected preference
		/// </summary>
		public string MeCaption
		{
			get
			{
				if (string.IsNullOrEmpty(_meCaption))
				{
					return Resources.Me;
				}
				else
				{
					// Example: with _meCaption "X" and MeIdText "KW1J-G3Q", this gives
					// Resources.Me followed by " (X KW1J-G3Q)".
					return Resources.Me + " (" + _meCaption + " " + MeIdText + ")";
				}
			}
			set
			{
				_meCaption = value;
				RaisePropertyChanged("MeCaption");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [include ancestors] or complete families.
		/// </summary>
		/// <value><c>true</c> if [include ancestors] or families; otherwise, <c>false</c>.</value>
		private bool IsCompleteFamilies
		{
			get { return _isCompleteFamilies; }
			set
			{
				_isCompleteFamilies = value;
				RaisePropertyChanged("IsCompleteFamilies");
			}
		}

		public bool IncludeAncestorsDescendants
		{
			get { return _includeAncestorsDescendants; }
			set
			{
				_includeAncestorsDescendants = value;
				RaisePropertyChanged("IncludeAncestorsDescendants");
			}
		}

		/// <summary>
		/// Gets the location of the project file that will be stored when ths user clicks the save button.
		/// </summary>
		/// <value>The project location text.</value>
		public string ProjectLocationText
		{
			get
			{
				return _projectLocationText;
			}

			private set
			{
				// Save is re-evaluated only on a real change.
				if (_projectLocationText != value)
				{
					_projectLocationText = value;
					RaisePropertyChanged("ProjectLocationText");
					this._saveProjectCommand.RaiseCanExecuteChanged();
				}
			}

		}
		private string DefaultProjectName
		{
			get { return GlobalStrings.FamilySearchTree; }
		}
		/// <summary>
		/// Gets or sets the name of the tree that is used to save the FamilySearch tree, if the name is invalid set it to the last valid option.
		/// </summary>
		/// <value>The name of the save file.</value>
		public string ProjectNameText
		{
			get
			{
				return _projectNameText;
			}
			set
			{
				// The equality guard is what ends the recursion through
				// ProjectNameLocationChanged, which assigns this property again. The field is
				// assigned before that call so the nested call reads the new name.
				if (_projectNameText != value)
				{
					_projectNameText = value;
					// An empty or whitespace name skips the location update. This lets ClearForms
					// blank the name without recomputing a path.
					if (!String.IsNullOrWhiteSpace(_projectNameText))
					{
						ProjectNameLocationChanged();
					}

					RaisePropertyChanged("ProjectNameText");
					this._saveProjectCommand.RaiseCanExecuteChanged();
				}
			}
		}

        public ICommand SetDefaultProjectNameCommand { get; private set; }

        private void ExecuteSetDefaultProjectNameCommand()
        {
            ProjectNameText = DefaultProjectName;
        }

        /// <summary>
        /// Gets the root ID text maximum length.
        /// </summary>
        /// <value>The root ID text maximum length.</value>
        public int RootIdTextMaxLength
		{
			get
			{
				return kRootIdTextMaxLength;
			}
		}

		/// <summary>
		/// Stores the root ID of the person we will begin tracing.
		/// </summary>
		/// <example>
		/// KW1J-G3Q
		/// </example>
		/// <value>The root ID text.</value>
		public string RootIdText
		{
			get
			{
				return _rootIdText;
			}

			set
			{
				if (_rootIdText != value)
				{
					_rootIdText = value;
					// Only person-ID mode validates or looks up the ID. A valid ID starts the name
					// lookup. An invalid non-empty ID shows a prompt in the name field, and an
					// empty ID clears it.
					if (!StartWithMe)
					{
						if (ValidateRootIdText(_rootIdText))
						{
							GetFSPersonNameAsync(_rootIdText);
						}
						else if (!string.IsNullOrEmpty(_rootIdText))
						{
							RootIdPersonNameText = GlobalStrings.EnterIDCorrectly;
						}
						else
						{
							RootIdPersonNameText = string.Empty;
						}
					}

					RaisePropertyChanged("RootIdText");
				}
			}
		}

		/// <summary>
		/// Gets or sets the root ID person name text.
		/// </summary>
		/// <value>
		/// The root ID person name text.
		/// </value>
		public string RootIdPersonNameText
		{
			get
			{
				return this._rootIdPersonNameText;
			}
			set
			{
				if (this._rootIdPersonNameText != value)
				{
					this._rootIdPersonNameText = value;
					this.RaisePropertyChanged("RootIdPersonNameText");
					this._saveProjectCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public bool IsRootIdPersonNameBusy
		{
			get
			{
				return this._IsRootIdPersonNameBusy;
			}
			set
			{
				this._IsRootIdPersonNameBusy = value;
				this.RaisePropertyChanged("IsRootIdPersonNameBusy");
			}
		}

		private async void GetFSPersonNameAsync(string rootIdText)
		{
			// Initialised to the "no results" text so that a failed lookup still shows a message
			// rather than a blank.
			string fsPersonName = GlobalStrings.NoResultsFound;

			try
			{
				this.IsRootIdPersonNameBusy = true;
				// Blanking the name first keeps save disabled until the lookup finishes.
				this.RootIdPersonNameText = string.Empty;

				fsPersonName = await _service.GetFSPersonName(rootIdText);
			}
			catch
			{
				// Make sure the busy indicator is cleared in case of exception.
			}
			finally
			{
				this.IsRootIdPersonNameBusy = false;
				this.RootIdPersonNameText = fsPersonName;
			}
		}

		private static Regex CreateRootIdTextValidationRegex()
		{
			// Matches exactly 4 letters or digits, a hyphen, then 3 letters or digits, in either
			// case. "KW1J-G3Q" and "kw1j-g3q" pass; "KW1JG3Q" and "KW1J-G3QX" fail. That is 8
			// characters, equal to kRootIdTextMaxLength.
			return new Regex(string.Format(
				 /*format:*/"^({0}{{4}}-{0}{{3}})$",
				 /*  {0}:*/"[A-Z0-9]",
				 /*  {1}:*/kRootIdTextMaxLength),
				 /*options:*/RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

		/// <summary>
		/// Clears the validation error for the RootIdText property.
		/// </summary>
		private void ClearRootIdTextValidation()
		{
			if (this._validationErrors.ContainsKey("RootIdText"))
			{
				this._validationErrors.Remove("RootIdText");
				this.RaiseErrorsChanged("RootIdText");
			}
		}

		/// <summary>
		/// Validates the RootIdText property.  This will clear the validation error if the
		/// property is valid and add a validation error if the property is not valid.
		/// </summary>
		/// <param name="value">The RootIdText property value to validate.</param>
		/// <returns>Returns true if the property is valid, false otherwise.</returns>
		private bool ValidateRootIdText(string value)
		{
			// A null ID fails. Only one message is ever kept per property. An existing list is
			// cleared and reused, and ErrorsChanged is raised on every failed call, including the
			// calls from SaveProjectCanExecute.
			if (value == null || !_rootIdTextValidationRegex.IsMatch(value))
			{
				ICollection<string> errors;
				if (!this._validationErrors.ContainsKey("RootIdText"))
				{
					this._validationErrors["RootIdText"] = errors = new List<string>();
				}
				else
				{
					errors = this._validationErrors["RootIdText"];
					errors.Clear();
				}

				errors.Add(FTM.UI.PlanModule.Properties.Resources.InvalidPersonID);
				this.RaiseErrorsChanged("RootIdText");

				return false;
			}
			else
			{
				this.ClearRootIdTextValidation();
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the me id text.
		/// </summary>
		/// <value>The me id text.</value>
		private string MeIdText
		{
			get { return _meIdText; }
			set
			{
				_meIdText = value;
				RaisePropertyChanged("MeIdText");
				_saveProjectCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets the save project command.
		/// </summary>
		/// <value>The save project command.</value>
		public ICommand SaveProjectCommand
		{
			get { return _saveProjectCommand; }
		}

		/// <summary>
		/// Gets the open folder browser command.
		/// </summary>
		/// <value>The open folder browser command.</value>
		public ICommand OpenFolderBrowserCommand
		{
			get { return _openFolderBrowserCommand; }
		}

		/// <summary>
		/// Gets the login to family search command.
		/// </summary>
		/// <value>The login to family search command.</value>
		public ICommand LoginToFamilySearchCommand
		{
			get { return _loginToFamilySearchCommand; }
		}

		/// <summary>
		/// Gets the personID got focus command.
		/// </summary>
		/// <value>The personID got focus command.</value>
		public ICommand GotFocusOnPersonIdCommand
		{
			get { return _gotFocusOnPersonID; }
		}

		/// <summary>
		/// Gets the start with me got focus command.
		/// </summary>
		/// <value>The start with me got focus command.</value>
		public ICommand GotFocusOnIncludeAncestorsCommand
		{
			get { return _gotFocusOnIncludeAncestors; }
		}

		/// <summary>
		/// Handles the focus on include ancestors.
		/// </summary>
		private void GotFocusOnIncludeAncestorsExecute()
		{
			IncludeAncestorsDescendants = true;
		}

		/// <summary>
		/// Handles the focus on start with person id text box.
		/// </summary>
		private void GotFocusOnPersonIDExecute()
		{
			StartWithMe = false;
		}

		/// <summary>
		/// Gets or sets the number of ancestor generations to include in download project.
		/// </summary>
		/// <value>The number of ancestor generations.</value>
		public int NumberOfAncestorGenerations
		{
			get
			{
				return _numberOfAncestorGenerations;
			}
			set
			{
				_numberOfAncestorGenerations = value;
				RaisePropertyChanged("NumberOfAncestorGenerations");
			}
		}

		/// <summary>
		/// Gets or sets the number of descendant generations.
		/// </summary>
		/// <value>The number of descendant generations to include in download project.</value>
		public int NumberOfDescendantGenerations
		{
			get
			{
				return _numberOfDescendantGenerations;
			}
			set
			{
				_numberOfDescendantGenerations = value;
				RaisePropertyChanged("NumberOfDescendantGenerations");
			}
		}

		/// <summary>
		/// Gets or sets the number of generations of descendants of ancestor to include in the download project.
		/// </summary>
		/// <value>The number of descendant ancestor generations to include in download project.</value>
		public int GenerationsOfDescendantsToInclude
		{
			get
			{
				return _nenerationsOfDescendantsToInclude;
			}
			set
			{
				// Any change of this count ticks IncludeAncestorsDescendants on. Assigning the
				// same value does not.
				if ((value != _nenerationsOfDescendantsToInclude) && (!this.IncludeAncestorsDescendants))
				{
					this.IncludeAncestorsDescendants = true;
				}

				_nenerationsOfDescendantsToInclude = value;
				RaisePropertyChanged("GenerationsOfDescendantsToInclude");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether is UI enabled.
		/// </summary>
		/// <value><c>true</c> if UI is enabled; otherwise, <c>false</c>.</value>
		public bool IsUiEnabled
		{
			get
			{
				return _isUiEnabled;
			}
			set
			{
				_isUiEnabled = value;
				RaisePropertyChanged("IsUiEnabled");
				_saveProjectCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets or sets the folder browse selected path.
		/// </summary>
		/// <value>The folder browse selected path.</value>
		private string FolderBrowseSelectedPath
		{
			get
			{
				return this._folderBrowseSelectedPath;
			}

			set
			{
				// Any folder change recomputes the location, which needs a non-null
				// ProjectNameText.
				if (this._folderBrowseSelectedPath != value)
				{
					this._folderBrowseSelectedPath = value;
					ProjectNameLocationChanged();
					this.RaisePropertyChanged("FolderBrowseSelectedPath");
				}
			}
		}

		/// <summary>
		/// Occurs when [open FTM file].
		/// </summary>
		public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the Disposed event of the WorkItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void WorkItem_Disposed(object sender, EventArgs e)
		{
			// Detached when the WorkItem is disposed, so the service's events no longer reach or
			// hold this view model.
			if (_service == null)
			{
				return;
			}

			_service.LoginStateChanged -= LoginStateChanged;
			_service.ConnectivityChanged -= ConnectionStateChanged;
			_service.ProgramSettingsChanged -= PreferencesChanged;
			_service.ClearForms -= ClearForms;
			_service.OpenFtmFile -= RaiseOpenFtmFile;
		}

		/// <summary>
		/// Updates the models.
		/// </summary>
		private void UpdateFamilySearchModel()
		{
			// IsConnected is set first because the ShowLoginButton getter reads it.
			IsConnected = _service.IsConnected;

			if (IsConnected)
			{
				// The login state comes from FamilySearchSecurity. Offline always counts as logged
				// out, with no login button.
				IsLoggedIn = WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn;
				ShowLoginButton = !IsLoggedIn;
			}
			else
			{
				IsLoggedIn = false;
				ShowLoginButton = false;
			}
		}

		/// <summary>
		/// Handles the PreferenceChanged event of the _preferences control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FTM.Shared.EventArgs&lt;FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged&gt;"/> instance containing the event data.</param>
		private void PreferencesChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			// Only once a name exists, because the location is built from that name.
			if (!String.IsNullOrEmpty(ProjectNameText))
			{
				UpdateProjectLocation(FTM.Shared.Settings.Default.ProjectFolder);
			}
		}

		/// <summary>
		/// Handles the ConnectionStateChanged event of the PeM control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="ConnectionStateChangedEventArgs" /> instance containing the event data.</param>
		private void ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs args)
		{
			UpdateFamilySearchModel();
			_saveProjectCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Handles login state changed event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void LoginStateChanged(object sender, EventArgs<bool> e)
		{
			UpdateFamilySearchModel();

			// The tree name is fetched only when both connected and logged in.
			if (IsConnected && WebServiceProxies.FamilySearch.FamilySearchSecurity.IsLoggedIn)
			{
				UpdateFamilySearchTreeName();
			}

			_saveProjectCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Clears the forms.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void ClearForms(object sender, EventArgs e)
		{
			// The name is cleared first; an empty name skips the location update. In person-ID
			// mode, clearing RootIdText also blanks the person name.
			ProjectNameText = string.Empty;
			RootIdText = string.Empty;
		}

		/// <summary>
		/// Raises the open FTM file.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs{Tuple}"/> instance containing the event data.</param>
		private void RaiseOpenFtmFile(object sender, EventArgs<Tuple<string, bool>> e)
		{
			// Forwards the service's event with the original sender and arguments.
			if (OpenFtmFile != null)
			{
				OpenFtmFile(sender, e);
			}
		}

		#endregion

		/// <summary>
		/// Updates FamilySearch tree name.
		/// </summary>
		public async void UpdateFamilySearchTreeName()
		{
			// On failure nothing changes. If this is the first load, the panel stays disabled.
			var (isSuccess, meIdText, meCaption, projectNameText) = await _service.GetFamilySearchTreeName();
			if (!isSuccess)
			{
				return;
			}

			// Set MeIdText before MeCaption. The MeCaption getter reads MeIdText, and only the
			// MeCaption setter raises its change notification.
			MeIdText = meIdText;
			MeCaption = meCaption;
			ProjectNameText = DefaultProjectName;

			IsUiEnabled = true;
			// Makes WPF requery every command's CanExecute, not only the save command's.
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// Handles the login to family search.
		/// </summary>
		private void LoginToFamilySearchExecute()
		{
			_service.FamilySearchServices.Login();
		}

		/// <summary>
		/// Handles the OpenFolderBrowser command.
		/// </summary>
		private void OpenFolderBrowserExecute()
		{
			// Retain the current folder location in the browse dialog.
			if (string.IsNullOrEmpty(FolderBrowseSelectedPath)) //no previous path
			{
				FolderBrowseSelectedPath = Shared.Settings.Default.ProjectFolder;
			}

			// Null means the dialog was cancelled.
			string str = _service.OpenFileBrowserDialog();
			if (str != null)
			{
				FolderBrowseSelectedPath = str;

				// For a non-null name, the FolderBrowseSelectedPath setter has already recomputed
				// the location.
				if (ProjectNameText == null)
				{
					UpdateProjectLocation(FolderBrowseSelectedPath);
				}
			}
		}

		/// <summary>
		/// Updates the project location.
		/// </summary>
		/// <param name="path">The path.</param>
		public void UpdateProjectLocation(string path)
		{
			string projectName = ProjectNameText;

			// Picks the next file name that is free in the folder. Both the location and the name
			// are then taken from that result, and the name setter reruns the cleanup.
			string filePath = Utils.FindNextAvailableFileName(path, projectName,
				"." + Shared.Settings.Default.ProjectExtension);

			ProjectLocationText = Utils.PathRemoveSeparator(filePath);
			ProjectNameText = Utils.FileNameWithoutExtension(filePath);
		}

		/// <summary>
		/// Determines whether this instance [can save project execute].
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance [can save project execute]; otherwise, <c>false</c>.
		/// </returns>
		private bool SaveProjectCanExecute()
		{
			// Stays false until the tree name has loaded and IsUiEnabled is set.
			if (!IsUiEnabled)
			{
				return false;
			}

			// If validation rules are not met, disable the save button.
			if (!IsValidNumberOfAncestorsDescendants())
			{
				return false;
			}

			if (!this.StartWithMe)
			{
				// ValidateRootIdText also records or clears the RootIdText error as a side effect.
				// A blank person name keeps save disabled, and GetFSPersonNameAsync blanks the
				// name while a lookup runs.
				if (!ValidateRootIdText(RootIdText) || string.IsNullOrWhiteSpace(RootIdPersonNameText))
				{
					return false;
				}
			}
			else if (!ValidateRootIdText(MeIdText))
			{
				return false;
			}

			// Both the location and the name must be non-blank after trimming.
			if (string.IsNullOrWhiteSpace(ProjectLocationText.Trim()) || string.IsNullOrWhiteSpace(ProjectNameText.Trim()))
			{
				return false;
			}

			// validate Me id, if it's empty return false
			if (this.StartWithMe)
			{
				if (string.IsNullOrWhiteSpace(this.MeIdText))
				{
					return false;
				}
			} // validate Person id, if it's empty return false
			else if (string.IsNullOrEmpty(RootIdText))
			{
				return false;
			}

			return true;

		}

		/// <summary>
		/// Determines whether the numbers of ancestor and descendant generations are valid.
		/// </summary>
		private bool IsValidNumberOfAncestorsDescendants()
		{
			// The include-ancestors flag is checked only while that option is on.
			return IsValidAncestorGenerations && IsValidDescendantGenerations && (IsValidAncestorsDescendants || !IncludeAncestorsDescendants);
		}

		/// <summary>
		/// Handles validation errors by displaying a message.
		/// </summary>
		private bool HandleValidationErrors()
		{
			// Messages are shown only in person-ID mode. They get a "- " prefix only when the
			// dictionary holds errors for more than one property.
			if (!this.StartWithMe && this._validationErrors.ContainsKey("RootIdText"))
			{
				ICollection<string> rootIdErrors = this._validationErrors["RootIdText"];
				string errorMsg = string.Join(Environment.NewLine,
					(this._validationErrors.Count == 1) ? rootIdErrors : rootIdErrors.Select(err => "- " + err));
				this._service.ShowOkMessageBox(errorMsg, GlobalStrings.IncorrectPersonIDCaption);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles the Execute event of the SaveProject.
		/// </summary>
		private void SaveProjectExecute()
		{
			// A message box replaces the download whenever the root ID is invalid.
			if (HandleValidationErrors())
			{
				return;
			}

			// Make sure the user is logged in to FamilySearch.
			if (this._service.FamilySearchServices.IsLoggedIn || this._service.FamilySearchServices.Login())
			{
				// check if project location is already exists
				if (System.IO.File.Exists(ProjectLocationText) == true)
				{
					//Ask user if he want to override the tree or not
					if (!_service.ShowOkCancelMessageBox(string.Format(GlobalStrings.PlanTreeExistsWarningFormat, ProjectNameText), GlobalStrings.PlanTreeExistsCaption))
					{
						return;
					}

					//Delete file first
					_service.DoDeleteFtmFile(ProjectLocationText);

					// Check again since file may not have been deleted because it's in use, we don't want
					// to try and create without deleting because we can have inconsistency in saving.
					if (System.IO.File.Exists(ProjectLocationText) == true)
					{
						// The file is still there after the delete attempt, so stop rather than
						// write over it.
						return;
					}
				}

				// Check that the user can write to the folder of the project file.
				while (!Utils.TestFileCreation(Path.GetDirectoryName(ProjectLocationText)))
				{
					// This repeats until the folder accepts a test file or the user cancels. A
					// dialog result other than OK or Cancel shows the message again.
					_service.ShowOkMessageBox(
						String.Format(GlobalStrings.CannotCreateTreeInFolderDesc, Path.GetDirectoryName(ProjectLocationText)),
						GlobalStrings.CannotCreateTree);
					// Open a file save dialog.
					var saveFileDialog = new SaveFileDialog
					{
						Filter = GlobalStrings.SaveFileDialogImportExportTree,
						InitialDirectory = Path.GetDirectoryName(ProjectLocationText),
						AutoUpgradeEnabled = true,
						CheckPathExists = true,
						DefaultExt = GlobalStrings.FTMProjectExtension,
						FileName = Path.GetFileName(ProjectLocationText),
						OverwritePrompt = true,
						RestoreDirectory = true
					};

					DialogResult dialogResult = saveFileDialog.ShowDialog();

					// Was one selected?
					if (dialogResult == DialogResult.OK)
					{
						// This bypasses the name cleanup, because only the location changes.
						ProjectLocationText = saveFileDialog.FileName;
					}
					else if (dialogResult == DialogResult.Cancel)
					{
						return;
					}
				}

				// Create download arguments.
				var args = new FTM.Shared.Controls.ResearchService.FsTreeDownloadArgs()
				{
					RootId = StartWithMe || string.IsNullOrEmpty(this.RootIdText) ? MeIdText : RootIdText,
					NumberOfDescendantGenerations = NumberOfDescendantGenerations,
					NumberOfAncestorGenerations = NumberOfAncestorGenerations,
					GenerationsOfDescendantsToInclude = IncludeAncestorsDescendants ? GenerationsOfDescendantsToInclude : 0,
					ProjectLocationText = ProjectLocationText,
				};

				// Pass click event to service.
				_service.DownloadTree(args);

				// Update tree name. This is in case the "me" name has been changed while in the tree
				// download panel.
				UpdateFamilySearchTreeName();

				// Example: 3 ancestor generations produce "FamilySearchDownloadTree.3_False" or
				// "FamilySearchDownloadTree.3_True".
				FTM.Shared.Utils.InstrumentationTracer.TraceEvent(
					System.Diagnostics.TraceEventType.Information, 1,
					String.Format("FamilySearchDownloadTree.{0}_{1}", NumberOfAncestorGenerations, IsCompleteFamilies));
			}
			else
			{
				// Enable login button.
				ShowLoginButton = true;
			}
		}

		/// <summary>
		/// Updates ProjectName and Location text after removed invalid chars.
		/// </summary>
		private void ProjectNameLocationChanged()
		{
			// Clean name and update project name TextBox with cleaned name.
			string projectName = ProjectNameText.Trim();
			// ProjectNameText is re-entered from here. Each write runs its setter, which calls
			// back into this method. The recursion stops only because the setter ignores an
			// unchanged value and a cleaned, unique name cleans to itself.
			string neutralName = String.Empty;
			if (!String.IsNullOrEmpty(projectName))
			{
				string modifiedStr;
				// A non-empty modifiedStr means the cleaner changed something, trimming to at most
				// 100 characters or dropping characters. Only then is the cleaned name written
				// back.
				neutralName = FTM.Shared.Utils.CleanFileName2(projectName, 100, out modifiedStr, true);

				if (!string.IsNullOrEmpty(modifiedStr))
				{
					ProjectNameText = neutralName;
				}
			}

			// Update text box with cleaned path and name.
			string path = FolderBrowseSelectedPath;
			// Path.Combine throws on characters that are invalid in a path, or on a null folder.
			// In that case the location falls back to the bare folder.
			try
			{
				if (!String.IsNullOrEmpty(neutralName))
				{
					path = Path.Combine(FolderBrowseSelectedPath, neutralName + "." + Shared.Settings.Default.ProjectExtension);
				}

				ProjectLocationText = Utils.PathRemoveSeparator(path);
			}
			catch (Exception)
			{
				ProjectLocationText = Utils.PathRemoveSeparator(path);
			}

			// The uniqueness check uses the lower-cased FTMProjectExtension. The location above
			// uses "." plus the ProjectExtension setting.
			string filePath = Path.Combine(FolderBrowseSelectedPath, ProjectNameText + GlobalStrings.FTMProjectExtension.ToLower());
			// If the file already exists, a different name is chosen. The callback supplies
			// DefaultProjectName for an empty name.
			string fileName = Utils.GetUniqueFilename(filePath, () => { return this.DefaultProjectName; });
			string newProjectName = Path.GetFileNameWithoutExtension(fileName);

			// This write re-enters the setter and this method once more. It stops when the name no
			// longer changes.
			ProjectNameText = newProjectName;
		}

		#region INotifyDataErrorInfo

		/// <summary>
		/// Gets a value indicating whether there are validation errors.
		/// </summary>
		public bool HasErrors
		{
			get { return this._validationErrors.Any(); }
		}

		/// <summary>
		/// Occurs when the validation errors have changed for a property.
		/// </summary>
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		/// <summary>
		/// Raises the ErrorsChanged event.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		private void RaiseErrorsChanged([CallerMemberName] string propertyName = null)
		{
			if (ErrorsChanged != null)
			{
				ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Gets the validation errors for a property.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>The validation errors, or null if there are none.</returns>
		public IEnumerable GetErrors(string propertyName)
		{
			// Returns null, rather than an empty sequence, for a property with no errors.
			if (!this._validationErrors.ContainsKey(propertyName))
			{
				return null;
			}

			return this._validationErrors[propertyName];
		}

		#endregion

	}
}
