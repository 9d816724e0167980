/*
 * Backs the dialog that decides where a downloaded tree is stored locally and whether citation
 * media is fetched with it. The constructor cleans the tree name from the tree info. CleanFileName
 * then asks Utils for the next free file in the project folder and writes the resulting path and
 * bare name into FtmFilePath and FTMTreeName. The FTMTreeName setter cleans user edits the same
 * way, so the name and the path stay paired. Download and Cancel set DialogResult before calling
 * the close action, so the owning window can read the outcome after it closes; only Download
 * writes settings.
 */
#region

using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;

using FTM.Services;
using FTM.Shared;
using FTM.Shared.ViewModels;

#endregion

namespace FTM.UI.Extra.BulkDownloadDialog.ViewModels
{
    public class BulkDownloadDialogVM : ViewModelBase
    {
        #region Constants

        private const string
            HelpTopic =
                "z_CS_Help\\Download_From_Fenbera.htm"; // no need for full path -> it is combined with help file path

        #endregion

        #region Fields

        /// <summary>
        /// Supplies ProjectFolder and ProjectExtension to CleanFileName and receives the citation
        /// media choice in Download.
        /// </summary>
        private readonly Settings _mySettings;
        private readonly Action _closeDialogAction;

        private readonly RelayCommand _downloadCommand;
        private readonly RelayCommand _cancelCommand;
        private readonly RelayCommand _helpCommand;

        private string _fenberaTreeName;
        private string _ftmTreeName;
        private bool _isManually;
        private bool _isAutomatically;
        private bool _isDownloadCitationMedia;
        private bool _canDownloadCitationMedia;

        #endregion

        #region Properties

        /// <summary>
        /// Full path of the local file, assigned only by CleanFileName; a plain auto property, so
        /// changing it raises no PropertyChanged.
        /// </summary>
        public string FtmFilePath { get; set; }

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
                RaisePropertyChanged(nameof(FenberaTreeName));
            }
        }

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
                // Re-queries CanDownload against the raw value; if the cleaning below changes the
                // name, the nested setter call raises it again.
                _downloadCommand.RaiseCanExecuteChanged();

                // names might be altered by the Dialog view -> full clean to avoid side effects
                var cleanedValue = Utils.CleanFileName2(_ftmTreeName, 99, out string changed, true);
                // A non-empty 'changed' output means the cleaner altered the text, and only then
                // is the cleaned value kept.
                if (!string.IsNullOrEmpty(changed))
                {
                    _ftmTreeName = cleanedValue;
                }

                // Looks up a free file name for the cleaned text and assigns it back through
                // FTMTreeName. When the found name equals the current one, the nested call stops
                // at the equality check; otherwise the setter runs again with the new name.
                CleanFileName(_ftmTreeName);
                RaisePropertyChanged(nameof(FTMTreeName));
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

        public bool IsDownloadCitationMedia
        {
            get => _isDownloadCitationMedia;
            set
            {
                if (_isDownloadCitationMedia == value)
                {
                    return;
                }

                _isDownloadCitationMedia = value;
                RaisePropertyChanged(nameof(IsDownloadCitationMedia));
            }
        }

        public bool CanDownloadCitationMedia
        {
            get => _canDownloadCitationMedia;
            set
            {
                if (_canDownloadCitationMedia == value)
                {
                    return;
                }

                _canDownloadCitationMedia = value;
                RaisePropertyChanged(nameof(CanDownloadCitationMedia));
            }
        }

        /// <summary>
        /// null -> dialog is shown
        /// true -> user an clicked on 'Download'
        /// false -> user clicked on (x), cancel button or pressed ESC
        /// </summary>
        public bool? DialogResult { get; set; }

        public ICommand DownloadCommand => _downloadCommand;

        public ICommand CancelCommand => _cancelCommand;

        public ICommand HelpCommand => _helpCommand;

        #endregion

        public BulkDownloadDialogVM(MemberTreeAttributes treeInfo, Settings mySettings, Action closeDialogAction)
        {
            // The commands are created first because the FTMTreeName setter, reached through
            // CleanFileName below, calls _downloadCommand.RaiseCanExecuteChanged.
            _downloadCommand = new RelayCommand(Download, CanDownload);
            _cancelCommand = new RelayCommand(Cancel);
            _helpCommand = new RelayCommand(Help);

            // Must be assigned before CleanFileName runs, because it reads ProjectFolder and
            // ProjectExtension from this object.
            _mySettings = mySettings;
            _closeDialogAction = closeDialogAction;

            // The display name is cleaned with the arguments 100 and false, while user edits of
            // FTMTreeName use 99 and true; the local name starts from this same cleaned text.
            var fenberaTreeName = Utils.CleanFileName2(treeInfo.Name, 100, out string _, false);
            FenberaTreeName = fenberaTreeName;
            CleanFileName(fenberaTreeName);

            CanDownloadCitationMedia = _mySettings.SyncCanDownloadVeldaniaCitationMedia;
            // Media download is preselected only when the settings allow it and the choice last
            // saved by Download was yes.
            IsDownloadCitationMedia = _mySettings.SyncCanDownloadVeldaniaCitationMedia && _mySettings.SyncDownloadVeldaniaCitationMedia;
            // IsAutomatically stays false by default; the two mode flags are separate fields, and
            // no setter here clears one when the other is set.
            IsManually = true;
        }

        private void CleanFileName(string original)
        {
            // Passes '-' and CanCreateMediaFolder to the search; the returned full path becomes
            // FtmFilePath and its name without extension becomes FTMTreeName.
            var newFilePath = Utils.FindNextAvailableFileName(_mySettings.ProjectFolder,
                                                              original,
                                                              "." + _mySettings.ProjectExtension,
                                                              "-",
                                                              CanCreateMediaFolder,
                                                              true,
                                                              null);
            FtmFilePath = newFilePath;
            FTMTreeName = Path.GetFileNameWithoutExtension(newFilePath);
        }

        /// <summary>
        /// Callback given to FindNextAvailableFileName: true when nothing exists at the candidate
        /// with ' Media' appended, false if that check throws.
        /// </summary>
        private bool CanCreateMediaFolder(string file)
        {
            var mediaFolder = file + " Media";

            try
            {
                return !File.Exists(mediaFolder);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Determines whether the CanDownload method can be executed.
        /// </summary>
        /// <returns>true, if a name is provided otherwise; false</returns>
        public bool CanDownload()
        {
            // A whitespace-only name also disables Download.
            return !string.IsNullOrWhiteSpace(FTMTreeName);
        }

        /// <summary>
        /// Stores the download settings and closes the dialog.
        /// </summary>
        public void Download()
        {
            // Only the citation media choice is saved here; the caller reads the path and sync
            // mode through the view's FtmFilePath and AutoSync.
            _mySettings.SyncDownloadVeldaniaCitationMedia = IsDownloadCitationMedia;
            _mySettings.TrySave();

            // Set before closing, because the view's ShowDialog returns this value once the window
            // is gone.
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
    }
}
