using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.Practices.CompositeUI.Commands;

using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// Provides logic for copying media.
    /// </summary>
    public class CopyMediaController : CategorizeController
    {
        #region Constants

        private const string UncPath = "\\\\";
        private const string PathSeperator = "\\";

        #endregion

        #region Protected Members

        /// <summary>
        /// The list of copied media files.
        /// </summary>
        private List<string> copiedFiles;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether [copy files].
        /// </summary>
        /// <value>
        /// <c>true</c> if [copy files]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool CopyFiles
        {
            get
            {
                // Files are copied when the warning setting is No or copying is the default.
                return (Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.No) ||
                        Settings.Default.CopyMediaFilesDefault;
            }
        }

        /// <summary>
        /// Gets the copied files.
        /// </summary>
        /// <value>
        /// The copied.
        /// </value>
        public List<string> CopiedFiles
        {
            get { return this.copiedFiles; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyMediaController"/> class.
        /// </summary>
        public CopyMediaController()
        {
            // The list grows across calls and is never cleared.
            this.copiedFiles = new List<string>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the files to media directory.
        /// </summary>
        /// <param name="files">The files.</param>
        public void CopyFilesToMediaDirectory(IList<string> files)
        {
            foreach (string file in files)
            {
                FileInfo sourceInfo = new FileInfo(file);
                FileInfo targetInfo = new FileInfo(Path.Combine(this.DataService.MediaDirectory, sourceInfo.Name));

                if (this.CopyFiles)
                {
                    if (targetInfo.Exists)
                    {
                        // A target name is renamed only if a media record already uses that file.
                        // Otherwise, unless it is the source itself, the copy goes to the existing
                        // name.
                        IMedia existingMedia = RenameFileDialog.FindExistingMedia(targetInfo.FullName, this.DataService);
                        if (existingMedia != null)
                        {
                            // RenameFile returns null once ten numbered names are taken; the file
                            // is then neither copied nor listed.
                            targetInfo = this.RenameFile(targetInfo.FullName);
                        }
                        else if (sourceInfo.FullName == targetInfo.FullName)
                        {
                            this.copiedFiles.Add(sourceInfo.FullName);
                            targetInfo = null;
                        }
                    }

                    if (targetInfo != null)
                    {
                        // The media directory is created only when a copy is about to happen.
                        if (!Directory.Exists(this.DataService.MediaDirectory))
                        {
                            Directory.CreateDirectory(this.DataService.MediaDirectory);
                        }

                        FileUtils.Copy(sourceInfo.FullName, targetInfo.FullName);
                        this.copiedFiles.Add(targetInfo.FullName);
                    }
                }
                else
                {
                    // Without copying, the original path is kept only if no record uses it yet, so
                    // files already in the records are left out.
                    if (RenameFileDialog.FindExistingMedia(sourceInfo.FullName, this.DataService) == null)
                    {
                        this.copiedFiles.Add(sourceInfo.FullName);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs this instance.
        /// </summary>
        public override void Run()
        {
            IList<string> fileList = this.WorkItem.State["SelectedMediaFiles"] as IList<string>;
            if (fileList != null)
            {
                this.CopyFilesToMediaDirectory(fileList);

                // Replaces the input list under the same key, and callers read the result from
                // there.
                this.WorkItem.State["SelectedMediaFiles"] = this.CopiedFiles;
            }
        }

        #region Protected Methods

        /// <summary>
        /// Finds a free numbered file name next to the given file.
        /// </summary>
        /// <param name="filename">Full path, filename and extension of the file.</param>
        /// <returns></returns>
        protected virtual FileInfo RenameFile(string filename)
        {
            string path = Path.GetDirectoryName(filename);
            string name = Path.GetFileNameWithoutExtension(filename);
            string ext  = Path.GetExtension(filename);

            // Tries name_1 to name_10 in order, so photo.jpg becomes photo_1.jpg unless that
            // exists; the first free name wins.
            for( int i = 1; i <= 10; i++ )
            {
                var target = new FileInfo( Path.Combine( path, $"{name}_{i}{ext}"));

                if( !target.Exists )
                {
                    return target;
                }
            }
            return null ;
        }

        /// <summary>
        /// See if Drive is removable
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// True if drive is not fixed
        /// </returns>
        protected virtual bool CheckRemovableDrive(string source)
        {
            // Check to see if source or target database in on removable media.  Allow 
            return (GetDriveType( source ) != DriveType.Fixed && !GetDriveName(source).Equals(GetDriveName(this.DataService.FileName))) ||
                (GetDriveType( this.DataService.FileName ) != DriveType.Fixed && !GetDriveName(source).Equals(GetDriveName(this.DataService.FileName))); // removable 
        }

        /// <summary>
        /// Gets the name of the drive.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private string GetDriveName(string path)
        {
            // UNC paths return the server part: for \\srv\share\a.jpg, IndexOf gives 3, plus 2
            // makes 5, giving \\srv. A path shorter than two characters throws.
            if( path.Substring(0,2).Equals(UncPath ))
            {
                return path.Substring( 0, path.Substring(2).IndexOf(PathSeperator) + 2);
            }
            else
            {
                DriveInfo drive = new DriveInfo( Directory.GetDirectoryRoot( path ));
                return drive.Name;
            }
        }

        /// <summary>
        /// Gets the type of the drive.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private DriveType GetDriveType(string path)
        {
            // UNC paths count as network drives without querying DriveInfo.
            if (path.Substring(0, 2).Equals(UncPath))
            {
                return DriveType.Network;
            }
            else
            {
                DriveInfo drive = new DriveInfo(Directory.GetDirectoryRoot(path));
                return drive.DriveType;
            }
        }

        #endregion
    }
}
