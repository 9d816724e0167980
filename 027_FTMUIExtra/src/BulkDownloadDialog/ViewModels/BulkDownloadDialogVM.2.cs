/*
 * Holds the state of a dialog that prepares a download of a remote tree into a new local project
 * file. The constructor cleans the incoming tree name and seeds the tree name from it. It then
 * derives a free project path through CleanFileName, which writes FtmFilePath and FTMTreeName, and
 * editing FTMTreeName repeats that derivation. The citation-media flags start from the shared
 * Settings object, and Download writes the chosen flag back and saves it. Download and Cancel both
 * set DialogResult before calling the close callback, so the caller can read the outcome once the
 * dialog closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FTM.Services;
using FTM.Shared;

namespace FTM.UI.Extra.BulkDownloadDialog.ViewModels
{
    public class BulkDownloadDialogVM : BaseVM
    {
        const string HelpTopic = @"z_CS_Help\Download_From_Fenbera.htm";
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

        public string FtmFilePath { get; set; }

        public string FenberaTreeName
        {
            get { return _fenberaTreeName; }
            set
            {
                if (_fenberaTreeName == value)
                    return;
                _fenberaTreeName = value;
                RaisePropertyChanged(nameof(FenberaTreeName));
            }
        }

        public string FTMTreeName
        {
            get { return _ftmTreeName; }
            set
            {
                // The equality guard also ends the nested assignment made by CleanFileName below
                // once the derived name matches the stored one.
                if (_ftmTreeName == value)
                    return;
                _ftmTreeName = value;
                // This is raised before cleaning, so CanDownload is re-checked against the typed
                // value, and the nested assignment raises it again if the name then changes.
                _downloadCommand.RaiseCanExecuteChanged();
                var cleanName = Utils.CleanFileName2(_ftmTreeName, 99, out var errorText, true);
                // A non-empty error text is the only case in which the cleaned form replaces the
                // typed value; otherwise the typed value is kept.
                if (!String.IsNullOrEmpty(errorText))
                {
                    _ftmTreeName = cleanName;
                }
                // This re-derives FtmFilePath from the current name and assigns FTMTreeName again,
                // re-entering this setter with the file name it found.
                CleanFileName(_ftmTreeName);
                RaisePropertyChanged(nameof(FTMTreeName));
            }
        }

        public bool IsManually
        {
            get { return _isManually; }
            set
            {
                if (_isManually == value)
                    return;
                _isManually = value;
                RaisePropertyChanged(nameof(IsManually));
            }
        }
        public bool IsAutomatically
        {
            get { return _isAutomatically; }
            set
            {
                if (_isAutomatically == value)
                    return;
                _isAutomatically = value;
                RaisePropertyChanged(nameof(IsAutomatically));
            }
        }

        public bool IsDownloadCitationMedia
        {
            get { return _isDownloadCitationMedia; }
            set
            {
                if (_isDownloadCitationMedia == value)
                    return;
                _isDownloadCitationMedia = value;
                RaisePropertyChanged(nameof(IsDownloadCitationMedia));
            }
        }

        public bool CanDownloadCitationMedia
        {
            get { return _canDownloadCitationMedia; }
            set
            {
                if (_canDownloadCitationMedia == value)
                    return;
                _canDownloadCitationMedia = value;
                RaisePropertyChanged(nameof(CanDownloadCitationMedia));
            }
        }

        public bool? DialogResult { get; set; }

        public System.Windows.Input.ICommand DownloadCommand
        {
            get { return _downloadCommand; }
        }

        public System.Windows.Input.ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public System.Windows.Input.ICommand HelpCommand
        {
            get { return _helpCommand; }
        }

        public BulkDownloadDialogVM(MemberTreeAttributes treeInfo, Settings mySettings, Action closeDialogAction)
        {
            // The commands are created first because the FTMTreeName setter, reached through
            // CleanFileName below, calls _downloadCommand.RaiseCanExecuteChanged.
            _downloadCommand = new RelayCommand(Download, CanDownload);
            _cancelCommand = new RelayCommand(Cancel);
            _helpCommand = new RelayCommand(Help);
            // The settings are stored before CleanFileName runs, because that method reads
            // ProjectFolder and ProjectExtension from them.
            _mySettings = mySettings;
            _closeDialogAction = closeDialogAction;

            var cleanName = Utils.CleanFileName2(treeInfo.Name, 100, out var error, false);
            FenberaTreeName = cleanName;
            CleanFileName(cleanName);

            CanDownloadCitationMedia = _mySettings.SyncCanDownloadVeldaniaCitationMedia;
            // Media download is preselected only when it is both allowed and previously chosen, so
            // allowed true with chosen false gives false.
            IsDownloadCitationMedia = _mySettings.SyncCanDownloadVeldaniaCitationMedia && _mySettings.SyncDownloadVeldaniaCitationMedia;
            // Manual mode is the default, and IsAutomatically keeps its false default.
            IsManually = true;
        }

        private void CleanFileName(string original)
        {
            // If ProjectExtension is "ftm", the extension argument becomes ".ftm". The returned
            // path becomes FtmFilePath and, without its folder and extension, FTMTreeName.
            var name = Utils.FindNextAvailableFileName(_mySettings.ProjectFolder, original, @"." + _mySettings.ProjectExtension, "-", CanCreateMediaFolder, true);
            FtmFilePath = name;
            FTMTreeName = Path.GetFileNameWithoutExtension(name);
        }

        /// <summary>
        /// This is the predicate given to FindNextAvailableFileName. For the candidate
        /// "C:\Trees\Smith" it checks "C:\Trees\Smith Media" and returns true only when no file
        /// exists there, and any exception yields false.
        /// </summary>
        private bool CanCreateMediaFolder(string file)
        {
            var path = file + " Media";
            try
            {
                return !File.Exists(path);
            } catch
            {
            }
            return false;
        }

        public bool CanDownload()
        {
            // A null, empty or whitespace-only name disables the download command.
            return !String.IsNullOrWhiteSpace(FTMTreeName);
        }

        public void Download()
        {
            // Only the media choice is written back, and TrySave's return value is ignored, so the
            // dialog closes either way.
            _mySettings.SyncDownloadVeldaniaCitationMedia = IsDownloadCitationMedia;
            _mySettings.TrySave();
            DialogResult = true;
            _closeDialogAction?.Invoke();
        }

        public void Cancel()
        {
            // DialogResult stays null until Download or Cancel runs.
            DialogResult = false;
            _closeDialogAction?.Invoke();
        }

        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, HelpTopic);
        }
    }
}
