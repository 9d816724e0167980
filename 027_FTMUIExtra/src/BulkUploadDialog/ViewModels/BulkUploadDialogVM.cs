/*
 * Collects the options for uploading a local tree file: the remote tree name, public or private
 * visibility, search exclusion and the sync mode. The constructor seeds both names from the file
 * name and takes the exclusion flag from the settings. The IsPublic and IsPrivate setters can
 * clear IsExcludeTreeFromSearch. Upload packs the choices into a SyncImportOptions object, adds
 * the file names, saves two settings and closes the dialog with DialogResult true. The caller
 * reads that object through SyncImportOptions afterwards.
 */
#region

using System;
using System.Windows.Forms;
using System.Windows.Input;

using FTM.Shared;
using FTM.Shared.ViewModels;
using TaldaTor.Shared.LocationConfiguration;

#endregion

namespace FTM.UI.Extra.BulkUploadDialog.ViewModels
{
    public class BulkUploadDialogVM : ViewModelBase
    {
        #region Constants

        private const string
            HelpTopic =
                "z_CS_Help\\Upload_to_Fenbera.htm"; // no need for full path -> it is combined with help file path

        #endregion

        #region Fields

        /// <summary>
        /// Provides the initial exclusion flag and receives the exclusion and auto-sync choices in
        /// PersistUserInputs.
        /// </summary>
        private readonly Settings _mySettings;
        private readonly Action _closeDialogAction;

        /// <summary>
        /// Stays null until Upload runs, so SyncImportOptions is null after Cancel.
        /// </summary>
        private SyncImportOptions _importOptions;

        private readonly RelayCommand _uploadCommand;
        private readonly RelayCommand _cancelCommand;
        private readonly RelayCommand _helpCommand;
        private readonly RelayCommand _termsCommand;

        private string _fenberaTreeName;
        private string _ftmTreeName;
        private bool _isManually;
        private bool _isAutomatically;
        private bool _isPublic;
        private bool _isPrivate;
        private bool _isExcludeTreeFromSearch;
        /// <summary>
        /// The file path exactly as passed in, used for FtmFullFilename and the derived
        /// FtmFilename.
        /// </summary>
        private readonly string _fullFtmFileName;

        #endregion

        #region Properties

        public string FtmFilePath { get; set; }

        public string FTMTreeName
        {
            get => _ftmTreeName;
            set
            {
                if (_ftmTreeName == value)
                {
                    return;
                }
                _ftmTreeName = value;
                RaisePropertyChanged(nameof(FTMTreeName));
            }
        }

        public string FenberaTreeName
        {
            get => _fenberaTreeName;
            set
            {
                if (_fenberaTreeName == value)
                {
                    return;
                }
                _fenberaTreeName = value;
                // The upload button's availability depends on this name, not on FTMTreeName.
                _uploadCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(FenberaTreeName));
            }
        }

        public bool IsManually
        {
            get => _isManually;
            set
            {
                if (_isManually == value)
                {
                    return;
                }

                _isManually = value;
                RaisePropertyChanged(nameof(IsManually));
            }
        }

        public bool IsAutomatically
        {
            get => _isAutomatically;
            set
            {
                if (_isAutomatically == value)
                {
                    return;
                }

                _isAutomatically = value;
                RaisePropertyChanged(nameof(IsAutomatically));
            }
        }

        public bool IsPublic
        {
            get => _isPublic;
            set
            {
                if (_isPublic == value)
                {
                    return;
                }

                _isPublic = value;
                RaisePropertyChanged(nameof(IsPublic));

                // Exclusion is cleared whenever the tree becomes public. Example:
                // IsExcludeTreeFromSearch true, IsPublic set to true: the flag is set to false and
                // notified.
                if (!_isPublic || !IsExcludeTreeFromSearch)
                {
                    return;
                }

                IsExcludeTreeFromSearch = false;
                RaisePropertyChanged(nameof(IsExcludeTreeFromSearch));
            }
        }

        public bool IsPrivate
        {
            get => _isPrivate;
            set
            {
                if (_isPrivate == value)
                {
                    return;
                }

                _isPrivate = value;
                RaisePropertyChanged(nameof(IsPrivate));

                // The mirror case: exclusion is cleared when the tree stops being private.
                if (_isPrivate || !IsExcludeTreeFromSearch)
                {
                    return;
                }

                IsExcludeTreeFromSearch = false;
                RaisePropertyChanged(nameof(IsExcludeTreeFromSearch));
            }
        }

        public bool IsExcludeTreeFromSearch
        {
            get => _isExcludeTreeFromSearch;
            set
            {
                if (_isExcludeTreeFromSearch == value)
                {
                    return;
                }

                _isExcludeTreeFromSearch = value;
                RaisePropertyChanged(nameof(IsExcludeTreeFromSearch));
            }
        }

        /// <summary>
        /// null -> dialog is shown
        /// true -> user an clicked on 'Upload'
        /// false -> user clicked on (x), cancel button or pressed ESC
        /// </summary>
        public bool? DialogResult { get; set; }

        public ICommand UploadCommand => _uploadCommand;

        public ICommand CancelCommand => _cancelCommand;

        public ICommand HelpCommand => _helpCommand;

        public ICommand TermsCommand => _termsCommand;

        #endregion

        #region Constructors

        public BulkUploadDialogVM(string ftmFileName, Settings mySettings, Action closeDialogAction)
        {
            // The commands must exist before the properties below are set, because the
            // FenberaTreeName setter calls _uploadCommand.
            _uploadCommand = new RelayCommand(Upload, CanUpload);
            _cancelCommand = new RelayCommand(Cancel);
            _helpCommand = new RelayCommand(Help);
            _termsCommand = new RelayCommand(TermsClicked);

            _fullFtmFileName = ftmFileName;
            _mySettings = mySettings;
            _closeDialogAction = closeDialogAction;

            // Both names start as the file name without extension; only FenberaTreeName controls
            // whether Upload is enabled.
            var ftmName = Utils.FileNameWithoutExtension(_fullFtmFileName);
            FenberaTreeName = ftmName;
            FTMTreeName = ftmName;
            IsManually = true;
            IsPublic = true;
            // Runs after IsPublic is set, so a saved true survives. Example: IsPublic becomes true
            // while exclusion is still false, nothing is cleared, and then exclusion is set to the
            // saved value.
            IsExcludeTreeFromSearch = _mySettings.AutoSearchExcludeMemberTrees;
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Determines whether the Upload method can be executed.
        /// </summary>
        /// <returns>true, if a name is provided otherwise; false</returns>
        public bool CanUpload()
        {
            // A whitespace-only remote name disables Upload.
            return !string.IsNullOrWhiteSpace(FenberaTreeName);
        }

        /// <summary>
        /// Stores the upload options and closes the dialog.
        /// </summary>
        public void Upload()
        {
            // TreeRights is 1 for a public tree and 0 otherwise. IsPrivate does not enter here;
            // only IsPublic counts.
            _importOptions = new SyncImportOptions
            {
                TreeName = FenberaTreeName,
                TreeRights = IsPublic ? 1 : 0,
                ExcludeInSearch = IsExcludeTreeFromSearch,
                SyncAutomatically = IsAutomatically,
            };

            // Must run after _importOptions is created, since it writes the file names into that
            // object.
            PersistUserInputs();
            DialogResult = true;
            _closeDialogAction?.Invoke();
        }

        /// <summary>
        /// Discards changes made in the UI and closes the dialog.
        /// </summary>
        public void Cancel()
        {
            DialogResult = false;
            _closeDialogAction?.Invoke();
        }

        /// <summary>
        /// Shows online help via the browser.
        /// </summary>
        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, HelpTopic);
        }

        /// <summary>
        /// Shows terms and conditions url in the default browser.
        /// Note: ATM cannot show the url itself.
        /// </summary>
        public void TermsClicked()
        {
            // Relative URI resolution applies here: the path is resolved against FenberaURL. If
            // that base has no trailing slash, its last segment gets replaced.
            Utils.OpenUrlInBrowser(new Uri(((ILocationSet)LocationProvider.Current).FenberaURL, "cs/legal/termsandconditions").AbsoluteUri);
        }
        #endregion

        private void PersistUserInputs()
        {
            try
            {
                // The full name is assigned first, so it is set even if deriving the short name
                // throws.
                _importOptions.FtmFullFilename = _fullFtmFileName;
                _importOptions.FtmFilename = Utils.FileNameWithoutExtension(_fullFtmFileName);
            }
            catch
            {
                // If the file name cannot be derived, the remote tree name takes its place.
                _importOptions.FtmFilename = _importOptions.TreeName;
            }

            // Saves the exclusion and auto-sync choices; the visibility choice is not saved.
            _mySettings.AutoSearchExcludeMemberTrees = IsExcludeTreeFromSearch;
            _mySettings.SyncAuto = IsAutomatically;
            _mySettings.TrySave();
        } 

        public SyncImportOptions SyncImportOptions => _importOptions;
    }
}
