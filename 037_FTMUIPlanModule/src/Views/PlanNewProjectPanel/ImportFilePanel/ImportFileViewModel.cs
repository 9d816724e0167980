using System;
using System.Windows.Input;
using System.IO;
using FTM.Shared;
using FTM.UI.PlanModule.Properties;
using Settings = FTM.Shared.Settings;
using FTM.Shared.ViewModels;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    using FTM.UI.Common;

    /// <summary>
    /// Creating new project by a specified file (FTM file or GEDCOM)
    /// </summary>
    public class ImportFileViewModel : ViewModelBase
    {
        #region Fields

        private IInternalPlanNewProjectPanel _presenter;

        /// <summary>
        /// NewTreeNameTextKeyDown can clear this flag. ImportFile reads it once and sets it back to
        /// true, so a cleared value lasts for a single import.
        /// </summary>
        private bool _useMemoryDatabase = true;

        private RelayCommand _browseForFile2ImportCommand;

        /// <summary>
        /// This is set once the user types a name that differs from the source's base name. While
        /// set, a new source or folder keeps the typed name. It is cleared by ClearDisplayFields
        /// and at the start of ImportFile.
        /// </summary>
        private bool _doesUserChangeNewTreeName;
        private RelayCommand<System.Windows.Input.KeyEventArgs> _newTreeNameTextKeyUpCommand;
        private RelayCommand<System.Windows.Input.KeyEventArgs> _newTreeNameTextKeDownCommand;

        /// <summary>
        /// Folder of the new tree. The DestinationTreeName setter combines this folder with the
        /// name, so it must be updated before that property is set.
        /// </summary>
        private string _destinationPath;
        private IOpenFileDialog _openFileDialog;
        private RelayCommand _browseForDestFolderCommand;
        private IFolderBrowserDialog _folderBrowserDialog;
        /// <summary>
        /// The controller is built on the same open-file dialog, so the filter and title set below
        /// also apply when the controller shows the dialog.
        /// </summary>
        private ImportFilePanelController _importFilePanelController;
        private RelayCommand _importFileCommand;
        private IMessageBoxFactory _msgBoxFactory;

        #endregion Fields

        #region Constructors

        public ImportFileViewModel(IInternalPlanNewProjectPanel presenter, IOpenFileDialog openFileDialog, IFolderBrowserDialog folderBrowserDialog, IMessageBoxFactory msgBoxFactory)
        {
            _presenter = presenter;

            _openFileDialog = openFileDialog;
            _openFileDialog.Filter = Resources.ImportFilesFilter;
            _openFileDialog.Title = Resources.ChooseFileToImportDialogTitle;
            // RestoreDirectory makes the dialog put the process's current directory back after it
            // closes.
            _openFileDialog.RestoreDirectory = true;
            _folderBrowserDialog = folderBrowserDialog;

            _browseForFile2ImportCommand = new RelayCommand(BrowseForFile2Import);
            _newTreeNameTextKeyUpCommand = new RelayCommand<System.Windows.Input.KeyEventArgs>(NewTreeNameTextKeyUp);
            _newTreeNameTextKeDownCommand = new RelayCommand<System.Windows.Input.KeyEventArgs>(NewTreeNameTextKeyDown);
            _browseForDestFolderCommand = new RelayCommand(BrowseForDestinationFolder);

            // The destination starts at the configured project folder.
            _destinationPath = Settings.Default.ProjectFolder;

            _importFilePanelController = new ImportFilePanelController(presenter, openFileDialog, msgBoxFactory);

            _msgBoxFactory = msgBoxFactory;
            _importFileCommand = new RelayCommand(ImportFile);
        }

        #endregion Constructors

        #region Properties

        public string FullPath2FileToImport
        {
            get => Get<string>();
            set
            {
                Set(value);
                // IsSourceFileSelected is computed from this path, so its change is raised here as
                // well.
                this.RaisePropertyChanged(() => IsSourceFileSelected);
            }
        }

        public ICommand BrowseForFile2ImportCommand => _browseForFile2ImportCommand;

        #endregion Properties

        #region Methods

        private void BrowseForFile2Import()
        {
            // An empty string replaces null because the controller reads the path's Length.
            var (importedFilePath, IsOpened) = _importFilePanelController.BrowseForFile(this.FullPath2FileToImport ?? "");
            
            // A cancelled dialog returns null and leaves the current selection unchanged.
            if (importedFilePath != null)
            {
                SetSourceFileName(importedFilePath);
            }

            // A file that was opened or restored leaves nothing to import, so the panel is reset,
            // which also drops the name just set.
            if(IsOpened)
            {
                this.ClearDisplayFields();
            }
        }

        /// <summary>
        /// Reinstate this class as it was before first use if not used already
        /// </summary>
        public void ClearDisplayFields()
        {
            // reset
            _doesUserChangeNewTreeName = false;
            // The folder is reset before SetSourceFileName(null), which then clears the tree name
            // and the full path.
            _destinationPath = Settings.Default.ProjectFolder;
            SetSourceFileName(null);
        }

        /// <summary>
        /// Stores the source path and, when the file exists, derives a destination in the source's
        /// own folder.
        /// </summary>
        private void SetSourceFileName(string fullPath2Source)
        {
            this.FullPath2FileToImport = fullPath2Source;

            // A non-empty path to a missing file is stored, but the destination fields are left
            // unchanged.
            if (!string.IsNullOrEmpty(fullPath2Source) && File.Exists(fullPath2Source))
            {
                // A name typed by the user survives a new source, unless the name box is empty.
                if (!_doesUserChangeNewTreeName
                    || string.IsNullOrEmpty(this.DestinationTreeName))
                {
                    // Set to a preferences name in FTM
                    var newTreeName = string.Empty;

                    // Remove invalid chars
                    var fileName = Utils.FileNameWithoutExtension(fullPath2Source);
                    fileName = Utils.CleanFileName2(fileName, 100, out newTreeName);

                    // Use the folder of the source file as destination
                    _destinationPath = Path.GetDirectoryName(fullPath2Source);

                    // Load destination name and path
                    SetDestinationTreeNameAndFullPath(_destinationPath, fileName);
                }
            }
            else if (string.IsNullOrEmpty(fullPath2Source))
            {
                // Clearing the name first makes the setter put the bare folder into
                // DestinationFullPath, which the next line then nulls.
                this.DestinationTreeName = null;
                this.DestinationFullPath = null;
            }
        }

        /// <summary>
        /// Name, no file extension, one term
        /// </summary>
        public string DestinationTreeName
        {
            get => Get<string>();
            set
            {
                // For example, with folder C:\Trees and name Smith, the full path becomes
                // C:\Trees\Smith followed by a dot and ProjectExtension.
                Set(value);

                if (!string.IsNullOrEmpty(value))
                {
                    this.DestinationFullPath = Path.Combine(_destinationPath,
                            value + "." + Settings.Default.ProjectExtension);
                }
                else
                {
                    // An empty name leaves only the folder as the full path. ImportFile would then
                    // split C:\Trees into the name Trees and the folder C:\.
                    this.DestinationFullPath = _destinationPath;
                }
            }
        }

        /// <param name="destinationPath">Folder of the new tree file</param>
        /// <param name="newTreeName">One term file name, not a path</param>
        private void SetDestinationTreeNameAndFullPath(string destinationPath, string newTreeName)
        {
            // The name is read back from the path that was found, so both fields agree. The
            // setter's own full path is then replaced by the found path, which was built from the
            // destinationPath argument rather than from _destinationPath.
            var newFileFullPath = Utils.FindNextAvailableFileName(destinationPath, Utils.FileNameWithoutExtension(newTreeName), "." + Settings.Default.ProjectExtension);
            this.DestinationTreeName = Utils.FileNameWithoutExtension(newFileFullPath);
            this.DestinationFullPath = newFileFullPath;
        }

        /// <summary>
        /// Marks the name as user-edited only under all of these conditions. SystemKey is not an
        /// Alt, Ctrl or Shift key, the name is non-empty, and the name differs from the source's
        /// base name ignoring case. For example, with Smith.ged as the source, smith does not mark
        /// the name but Smith2 does. Once set, the flag stays set until a reset.
        /// </summary>
        private void NewTreeNameTextKeyUp(System.Windows.Input.KeyEventArgs arg)
        {
            if (/*NewTreeName FTM*/
                !_doesUserChangeNewTreeName

               /*KeyUp other buttons*/
                && !IsAltPressed(arg)
                && !IsCtrlPressed(arg)
                && !IsShiftPressed(arg)

               /*NewTreeName is already updated*/
                && !string.IsNullOrEmpty(this.DestinationTreeName)

               /*Check if User actually changes the namein case he pressed Backspace*/
                && !this.DestinationTreeName.Equals(Path.GetFileNameWithoutExtension(this.FullPath2FileToImport), StringComparison.OrdinalIgnoreCase))
            {
                _doesUserChangeNewTreeName = true;
            }
        }


        /// <summary>
        /// Path to a pedigree file and a file name (including extention
        /// </summary>
        public string DestinationFullPath { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// A path that is only whitespace counts as no selection.
        /// </summary>
        public bool IsSourceFileSelected => !string.IsNullOrWhiteSpace(this.FullPath2FileToImport);

        public ICommand BrowseForDestFolderCommand => _browseForDestFolderCommand;

        /// <summary>
        /// Reopens the folder dialog until the user cancels or picks a folder that passes
        /// TestFileCreation. Cancelling leaves the destination unchanged.
        /// </summary>
        private void BrowseForDestinationFolder()
        {
            if (string.IsNullOrEmpty(_folderBrowserDialog.SelectedPath))
            {
                _folderBrowserDialog.SelectedPath = Settings.Default.ProjectFolder;
            }

            while (_folderBrowserDialog.ShowDialog())
            {
                // Check somehow an existing of the directory. Sometimes a folder is removed right before
                // this method is executing onclick of Import button
                if (Utils.TestFileCreation(_folderBrowserDialog.SelectedPath))
                {
                    _destinationPath = _folderBrowserDialog.SelectedPath;

                    // if user hasn't changed the tree name we update the path and the name
                    // we're setting the dest tree name first cos it's tied to the fullfilename
                    if (!_doesUserChangeNewTreeName || this.DestinationTreeName == string.Empty)
                    {
                        // The name is derived again from the source's base name, placed in the new
                        // folder with its trailing separator removed.
                        SetDestinationTreeNameAndFullPath(Utils.PathRemoveSeparator(_destinationPath), Utils.FileNameWithoutExtension(this.FullPath2FileToImport));
                    }
                    else// the user changed the tree name so we just have to update the fullfilename
                    {
                        // The typed name is kept and only the full path is rebuilt for the new
                        // folder.
                        this.DestinationFullPath = Path.Combine(_destinationPath, $"{this.DestinationTreeName}.{Settings.Default.ProjectExtension}");
                    }

                    break;
                }

                // A folder that fails the test is replaced by the project folder before the dialog
                // reopens.
                _folderBrowserDialog.SelectedPath = Settings.Default.ProjectFolder;
            }
        }

        public ICommand NewTreeNameTextKeyUpCommand => _newTreeNameTextKeyUpCommand;

        public ICommand ImportFileCommand => _importFileCommand;

        private void ImportFile()
        {
            if (string.IsNullOrEmpty(this.FullPath2FileToImport) || string.IsNullOrEmpty(this.DestinationFullPath))
            {
                return;
            }

            // The destination is split back into its parts. For example, D:\Trees\Smith.ext gives
            // the folder D:\Trees and the name Smith, which the controller cleans again.
            var destTreeNameWithoutExtention = Path.GetFileNameWithoutExtension(this.DestinationFullPath);
            var destinationTreePath = Path.GetDirectoryName(this.DestinationFullPath);

            string importedTreeFilePath = null;

            try
            {
                // The flag is cleared before the import runs, so it is reset even when the import
                // fails.
                _doesUserChangeNewTreeName = false;

                // Check if we cannot create a path to tree
                Utils.CheckIfPathForFileExists(this.DestinationFullPath, true);

                // The flag is read and then restored to true, so the low-memory choice applies to
                // this import only.
                bool useMemoryDb = _useMemoryDatabase;
                _useMemoryDatabase = true;

                importedTreeFilePath = _importFilePanelController.Import(useMemoryDb
                    , this.FullPath2FileToImport
                    , destinationTreePath, destTreeNameWithoutExtention);
                
                if(importedTreeFilePath != null)
                {
                    _destinationPath = System.IO.Path.GetDirectoryName(importedTreeFilePath);
                    SetDestinationTreeNameAndFullPath(_destinationPath, Path.GetFileNameWithoutExtension(importedTreeFilePath));
                }
            }
            catch (DirectoryNotFoundException exDir)
            {
                // This handles exceptions from the folder check and any that escape the
                // controller, using the same messages the controller shows.
                _msgBoxFactory.Show(
                    GlobalStrings.CannotAccessDefaultProjectDestination,
                    GlobalStrings.CannotCreateTree,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

            }
            catch (Exception ex)
            {
                if (ex is IOException || ex is UnauthorizedAccessException)
                {
                    _msgBoxFactory.Show(
                        GlobalStrings.PlanImportError_FileAreadyExist,
                        GlobalStrings.PlanImportError,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
                else
                {
                    _msgBoxFactory.Show(ex.Message,
                        GlobalStrings.PlanImportError,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            finally
            {
                // A successful import resets the panel. After a failure the fields stay as they
                // were, so the user can adjust them and retry.
                if(importedTreeFilePath != null)
                {
                    this.ClearDisplayFields();
                }
            }
        }

        public ICommand NewTreeNameTextKeyDownCommand => _newTreeNameTextKeDownCommand;


        private void NewTreeNameTextKeyDown(System.Windows.Input.KeyEventArgs arg)
        {
            if (_useMemoryDatabase)
            {
                _useMemoryDatabase = ((arg.KeyboardDevice.Modifiers & ModifierKeys.Control) == 0
                        || (arg.KeyboardDevice.Modifiers & ModifierKeys.Shift) == 0
                        || !(arg.Key == System.Windows.Input.Key.I));
                if (!_useMemoryDatabase)
                {
                    _msgBoxFactory.Show(GlobalStrings.LowMemoryImport, GlobalStrings.LowMemoryImportTitle, System.Windows.MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// WPF's SystemKey holds the pressed key only when Key is Key.System, and Key.None
        /// otherwise. This helper and the two below compare it with the left and right variants of
        /// their modifier key.
        /// </summary>
        private static bool IsCtrlPressed(System.Windows.Input.KeyEventArgs arg)
        {
            return arg.SystemKey == System.Windows.Input.Key.LeftCtrl || arg.SystemKey == System.Windows.Input.Key.RightCtrl;
        }

        private static bool IsShiftPressed(System.Windows.Input.KeyEventArgs arg)
        {
            return arg.SystemKey == System.Windows.Input.Key.LeftShift || arg.SystemKey == System.Windows.Input.Key.RightShift;
        }

        private static bool IsAltPressed(System.Windows.Input.KeyEventArgs arg)
        {
            return arg.SystemKey == System.Windows.Input.Key.LeftAlt || arg.SystemKey == System.Windows.Input.Key.RightAlt;
        }

        #endregion Methods
    }
}
