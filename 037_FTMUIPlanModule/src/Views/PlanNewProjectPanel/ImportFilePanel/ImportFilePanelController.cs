/*
 * Does the file-level work behind the import panel: choosing a source file, finding a destination
 * tree path, and running the import through the presenter. BrowseForFile opens FTM project and
 * backup files directly, and only returns any other pick for the caller to import later. Import
 * resolves the destination in one of two ways. It uses the caller's tree name, asking before
 * replacing an existing tree, or a name derived from the source file. Then it makes sure the
 * folder exists and delegates to the presenter's ImportFile. Failures inside the import step are
 * shown in message boxes and turned into a null result.
 */
using System;
using System.IO;
using System.Windows;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    using FTM.Shared;
    using FTM.UI.Common;

    internal class ImportFilePanelController : IImportFilePanelController
    {
        #region Fields

        /// <summary>
        /// This controller routes every open, restore, delete and import request through this
        /// presenter.
        /// </summary>
        private IInternalPlanNewProjectPanel _presenter;
        /// <summary>
        /// This is the same dialog instance the view model configures with a filter and title; here
        /// only FileName and InitialDirectory are preset.
        /// </summary>
        private IOpenFileDialog _browseDialog;
        private IMessageBoxFactory _msgBoxFactory;

        #endregion Fields

        #region Constructors

        public ImportFilePanelController(IInternalPlanNewProjectPanel presenter, IOpenFileDialog browseDialog, IMessageBoxFactory msgBoxFactory)
        {
            _presenter = presenter;
            _browseDialog = browseDialog;
            _msgBoxFactory = msgBoxFactory;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the picked path, or null if the dialog is cancelled, plus whether it was opened
        /// or restored. For example, Smith.FTMB is lowercased to .ftmb and restored, giving
        /// IsOpened true. Smith.ged is only returned, with IsOpened false. The argument must not be
        /// null because its Length is read; callers pass an empty string when no file is selected.
        /// </summary>
        public (string ImportedFilePath, bool IsOpened) BrowseForFile(string path2ImportingFile)
        {
            // The previous file is preselected only if it still exists; otherwise the dialog keeps
            // whatever state it had.
            if (path2ImportingFile.Length > 0 && File.Exists(path2ImportingFile))
            {
                FileInfo openfileInfo = new FileInfo(path2ImportingFile);
                _browseDialog.FileName = openfileInfo.Name;
                _browseDialog.InitialDirectory = openfileInfo.DirectoryName;
            }

            string path2ImportFile = null;
            var isOpened = false;

            if (_browseDialog.ShowDialog())
            {
                path2ImportFile = _browseDialog.FileName;
                // The extension is lowercased, so the comparisons below ignore case.
                var ext = System.IO.Path.GetExtension(path2ImportFile)?.ToLower();

                // A file without an extension falls through, and its path is returned with
                // IsOpened false.
                if (!string.IsNullOrEmpty(ext))
                {
                    if (ext == ".ftm"
                        || ext == ".ftmm")
                    {
                        _presenter.DoOpenFtmFile(path2ImportFile);
                        isOpened = true;
                    }
                    else if (ext == ".ftmb"
                        || ext == ".ftmd")
                    {
                        _presenter.DoRestoreFtmBackupFile(path2ImportFile);
                        isOpened = true;
                    }
                }
            }

            return (path2ImportFile, isOpened);
        }

        /// <summary>
        /// Presumes valid file names are passed already
        /// </summary>
        public string GetDestinationPath(string path2ImportingFile, string destinationTreePath)
        {
            // The folder, the source's base name and the project extension are handed to
            // FindNextAvailableFileName, whose result becomes the destination path.
            return Utils.FindNextAvailableFileName(
                destinationTreePath,
                Utils.FileNameWithoutExtension(path2ImportingFile),
                "." + Settings.Default.ProjectExtension);
        }

        /// <summary>
        /// Returns the full path of the imported tree, or null in several cases. These are a blank
        /// source or folder, the user cancelling the overwrite, the old tree still existing after
        /// deletion, the presenter reporting failure, or an exception caught during the import.
        /// </summary>
        public string Import(bool useInMemoryDatabase, string path2ImportingFile, string destinationTreePath, string destTreeNameWithoutExtention)
        {
            // With a blank source or folder nothing is attempted, no message is shown, and the
            // result is null.
            if (string.IsNullOrWhiteSpace(path2ImportingFile) || string.IsNullOrWhiteSpace(destinationTreePath))
            {
                return null;
            }


            string destinationPath2NewImportedTree = null;

            // Provide a destination path
            if (!string.IsNullOrWhiteSpace(destTreeNameWithoutExtention))
            {
                var newTreeName = string.Empty;
                // First construct a name of the new tree
                var fileNameOnly = Utils.CleanFileName2(destTreeNameWithoutExtention, 100, out newTreeName, true);

                // Second construct a full path of the new tree
                var newTreePath = Path.Combine(destinationTreePath, fileNameOnly + "." + Settings.Default.ProjectExtension);

                // There is a project with a same name
                if (File.Exists(newTreePath))
                {
                    // Ask user what to do
                    if (_msgBoxFactory.Show(string.Format(GlobalStrings.PlanTreeExistsWarningFormat, destTreeNameWithoutExtention),
                        GlobalStrings.PlanTreeExistsCaption,
                        MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        // Deletion goes through the presenter, and success is judged only by
                        // re-checking the file. If the file is still there, the destination stays
                        // null and the import is skipped.
                        _presenter.DoDeleteFtmFile(newTreePath);

                        // The tree has been delete
                        if (!File.Exists(newTreePath))
                        {
                            destinationPath2NewImportedTree = newTreePath;
                        }
                    }

                }
                else// no conflict. just import with the name given
                {
                    destinationPath2NewImportedTree = newTreePath;
                }
            }
            else// find an available project using the apParentDir and the file name of the file
            {
                // Second construct a full path of the new tree
                destinationPath2NewImportedTree = GetDestinationPath(path2ImportingFile, destinationTreePath);
            }

            // A null destination, from a declined or failed overwrite, skips the import and is
            // returned as is.
            if (!string.IsNullOrWhiteSpace(destinationPath2NewImportedTree))
            {
                // The try covers creating any missing folders for the destination and the
                // presenter's import. The import always runs with LinkedUnlinkedAction.Unlinked.
                try
                {
                    // Check if we cannot create a path to tree
                    Utils.CheckIfPathForFileExists(destinationPath2NewImportedTree, true);

                    // Import a file
                    if (!_presenter.ImportFile(path2ImportingFile, destinationPath2NewImportedTree, useInMemoryDatabase, LinkedUnlinkedAction.Unlinked))
                    {
                        // A false result from the presenter is treated like any other failure: the
                        // caller gets null.
                        destinationPath2NewImportedTree = null;
                    }
                }
                catch (DirectoryNotFoundException exDir)
                {
                    // A missing folder shows a fixed warning; the exception's own text is not
                    // shown.
                    _msgBoxFactory.Show(
                        GlobalStrings.CannotAccessDefaultProjectDestination,
                        GlobalStrings.CannotCreateTree,
                        System.Windows.MessageBoxButton.OK, MessageBoxImage.Warning);
                    destinationPath2NewImportedTree = null;

                }
                catch (Exception ex)
                {
                    destinationPath2NewImportedTree = null;
                    // IO and access errors show the file-already-exists warning; any other
                    // exception shows its own message as an error.
                    if (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        _msgBoxFactory.Show(
                          GlobalStrings.PlanImportError_FileAreadyExist,
                          GlobalStrings.PlanImportError,
                          System.Windows.MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        _msgBoxFactory.Show(ex.Message,
                            GlobalStrings.PlanImportError,
                            System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            return destinationPath2NewImportedTree;
        }

        #endregion Methods
    }
}
