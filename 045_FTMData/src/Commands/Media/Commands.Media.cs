using System;
using System.IO;
using FTM.Shared.Commands;
using FTM.Shared;

namespace FTM.Data.Commands.Media
{
    /// <summary>
    /// Replace a media item file with a new one.
    /// </summary>
    public class CommandReplaceMedia : FTMCommand
    {
        /// <summary>
        /// Changes after each swap to the temp copy holding the other version, so one swap method
        /// serves both execute and undo.
        /// </summary>
        private string _newMediaFilePath;
        private readonly string _mediaFilePath;
        private bool _backupOriginal;
        private static int _tempFileCounter;

        public CommandReplaceMedia(string newMediaFilePath, string mediaFilePath)
        {
            _mediaFilePath = mediaFilePath;
            _newMediaFilePath = newMediaFilePath;
            // A backup is made only if none exists yet, so repeated edits keep the first original,
            // and only this command's backup is removed on undo.
            _backupOriginal = !FileUtils.DarkroomBackupPhotoExists(mediaFilePath);
        }

        protected override void DoExecute()
        {
            if (_backupOriginal)
            {
                // Backup the original photo before altering it in the darkroom.
                FileUtils.BackupDarkroomPhoto(_mediaFilePath);
            }

            // The backup must be taken before the swap overwrites the original.
            SwapFiles();
        }

        protected override void DoUnexecute()
        {
            SwapFiles();

            // Deleting the backup after swapping back restores the state before the first edit.
            if (_backupOriginal)
            {
                FileUtils.DeleteDarkroomPhotoBackup(_mediaFilePath, false);
            }
        }

        private void SwapFiles()
        {
            string temp = GetTempFilePath(_mediaFilePath);

            // Copy the source file to the temp file and replace the source with the new media file.
            FileUtils.Copy(_mediaFilePath, temp);
            // Copy then delete rather than move; a failed delete of the incoming file is ignored.
            FileUtils.Copy(_newMediaFilePath, _mediaFilePath);
            try
            {
                FileUtils.Delete(_newMediaFilePath);
            }
            catch { }

            // The next swap copies back from temp, so each call exchanges the two versions.
            _newMediaFilePath = temp;
        }

        public override EventsToFire EventsToFireAfterExecute
        {
            get
            {
                return EventsToFire.NoEvent;
            }
        }

        public override EventsToFire EventsToFireAfterUnexecute
        {
            get
            {
                return EventsToFire.NoEvent;
            }
        }

        public static string GetTempFilePath(string sourcePath)
        {
            // The shared static counter keeps temp names from clashing between commands.
            return FileUtils.CreateNextTempFile("DarkRoom", Path.GetExtension(sourcePath), ref _tempFileCounter);
        }
    }

    /// <summary>
    /// Restores the original image to the given media file path
    /// </summary>
    public class CommandRevertMedia : FTMCommand
    {
        private readonly string _mediaFilePath;
        private string _backupMediaFilePath;

        public CommandRevertMedia(string mediaFilePath)
        {
            _mediaFilePath = mediaFilePath;
        }

        protected override void DoExecute()
        {
            // With no backup path, execute does nothing and undo finds nothing to restore.
            string backupMediaFilePath = FileUtils.GetDarkroomBackupPhotoPath(_mediaFilePath);

            if (!string.IsNullOrEmpty(backupMediaFilePath))
            {
                string tempFilePath = CommandReplaceMedia.GetTempFilePath(_mediaFilePath);
                // The current edited image is saved to temp first so undo can put it back.
                FileUtils.Copy(_mediaFilePath, tempFilePath);
                FileUtils.Copy(backupMediaFilePath, _mediaFilePath);

                // I would like to delete the file after undo because this is a pointless file 
                // wasting resources, but this causes an issue when replacing files. Specifically,
                // if the image is replaced in the original location, this backup dictionary get
                // cleared and the undo doesn't work, since the file no longer exists.
                try
                {
                    FileUtils.DeleteDarkroomPhotoBackup(_mediaFilePath, false);
                }
                catch (Exception)
                {

                }

                _backupMediaFilePath = tempFilePath;
            }
        }

        protected override void DoUnexecute()
        {
            // Undo needs the temp copy still on disk; otherwise it does nothing.
            if (!string.IsNullOrEmpty(_backupMediaFilePath) && File.Exists(_backupMediaFilePath))
            {
                // The backup is recreated before the edited image is copied back, so the original
                // can be reverted again.
                FileUtils.BackupDarkroomPhoto(_mediaFilePath);
                FileUtils.Copy(_backupMediaFilePath, _mediaFilePath);

                try
                {
                    File.Delete(_backupMediaFilePath);
                    // Cleared only after a successful delete, so a failed delete leaves undo able
                    // to run again.
                    _backupMediaFilePath = null;
                }
                catch (Exception)
                { }
            }
        }
    }

    /// <summary>
    /// Adds the given files to the media catalog and grabs new GUIDs for them,
    /// if the file path or GUID are in conflict in the media catalog they will
    /// be queued for a unique autonumber name with a " - #.ext" pattern
    ///
    /// Commands that use this should only create one command per set of files otherwise
    /// reference counting UnlinkedMedia columns will not be accurate and sets of media 
    /// might be coalesced into one storage record.
    /// </summary>
    public class CommandAddMedia : CommandBoundary
    {
        public CommandAddMedia()
            : base(FTM.Data.Properties.Resources.AddMediaCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Command object for deleting a media item.
    /// </summary>
    public class CommandDeleteMedia : CommandBoundary
    {
        public CommandDeleteMedia()
            : base(FTM.Data.Properties.Resources.DeleteMediaCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Encapsulates the editing of a media item's catalog data through the database manager.
    /// </summary>
    public class CommandEditMedia : CommandBoundary
    {
        public CommandEditMedia()
            : base(FTM.Data.Properties.Resources.EditMediaCommandString, CommandManager.Current)
        {
        }
    }

    public class CommandLinkMedia : CommandBoundary
    {
        public CommandLinkMedia()
            : base(FTM.Data.Properties.Resources.LinkMediaCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// The undo and redo for a rename operation updates the
    /// Media catalog but doesn't rename physical files 
    /// for that you need to also add a CommandRenameFile
    /// to the command dependency of this command
    /// </summary>
    public class CommandRenameMedia : CommandBoundary
    {
        /// <summary>
        /// Catalog-only rename; see the summary above for renaming the file itself.
        /// </summary>
        public CommandRenameMedia()
            : base(FTM.Data.Properties.Resources.RenameMediaCommandString, CommandManager.Current)
        {
        }
    }

    public class CommandUnlinkMedia : CommandBoundary
    {
        /// <summary>
        /// Named history step for removing a link between a media item and an object.
        /// </summary>
        public CommandUnlinkMedia()
            : base(FTM.Data.Properties.Resources.UnlinkMediaCommandString, CommandManager.Current)
        {
        }
    }
}
