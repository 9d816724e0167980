using System;
using System.IO;
using FTM.Media.Views.CropMediaDialog.EventsArgs;

namespace FTM.Media.Views.CropMediaDialog.Services
{
    /// <summary>
    ///     Represents a wartcher service to track very specific external attachment file: delete and returns it
    /// </summary>
    public class ImageWatcherService : IDisposable
    {

        /// <summary>
        /// Null until InitFileSystemWatecher succeeds, and null again after Dispose.
        /// </summary>
        private FileSystemWatcher _fileWatcher;

        /// <summary>
        /// Occured when file is restored
        /// </summary>
        public event EventHandler<FileSourceArgs> ImageRestored;

        /// <summary>
        /// Occured when file is deleted
        /// </summary>
        public event EventHandler<FileSourceArgs> ImageDeleted;

        /// <summary>
        /// True if image file exist otherwise false
        /// </summary>
        public bool IsExistFile { get; private set; }

        /// <summary>
        /// Gets image file name
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets path to image file
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="path">Path of image file, whose will be watching</param>
        public ImageWatcherService(string path)
        {
            FilePath = path;
        }

        /// <summary>
        ///     Initializes new FileSystemWatcher instance
        /// </summary>
        public void InitFileSystemWatecher()
        {
            // For a null or empty path nothing is watched, IsExistFile stays false and no event is
            // raised.
            if (string.IsNullOrEmpty(FilePath))
            {
                return;
            }

            try
            {
                IsExistFile = File.Exists(FilePath);

                FileName = Path.GetFileName(FilePath);

                if (!IsExistFile)
                {
                    // A missing file, like any failure while creating the watcher, lands in the
                    // catch. It is reported as ImageDeleted, synchronously on the caller's thread.
                    throw new ArgumentException("Bad path " + FilePath);
                }

                _fileWatcher = new FileSystemWatcher(Path.GetDirectoryName(FilePath), FileName);
                // These handlers run on thread-pool threads, not on the caller's thread.
                _fileWatcher.Deleted += OnDeletedFile;
                _fileWatcher.Renamed += OnRenamedFile;
                _fileWatcher.Created += OnRestoredFile;
                _fileWatcher.EnableRaisingEvents = true;
            }
            catch
            {
                ImageDeleted?.Invoke(this, new FileSourceArgs(false));
            }
        }

        private void OnRenamedFile(object sender, RenamedEventArgs e)
        {
            // A rename arrives when either the old or the new name matches the filter. A match on
            // the new name means the file came back under its own name.
            if (e.Name.Equals(FileName))
            {
                OnRestoredFile(sender, EventArgs.Empty);
            }
            else
            {
                OnDeletedFile(sender, EventArgs.Empty);
            }
        }

        private void OnDeletedFile(object sender, EventArgs args)
        {
            IsExistFile = false;
            ImageDeleted?.Invoke(this, new FileSourceArgs(false));
        }

        private void OnRestoredFile(object sender, EventArgs args)
        {
            IsExistFile = true;
            ImageRestored?.Invoke(this, new FileSourceArgs(true));
        }

        /// <summary>
        /// Dispose this class operation
        /// </summary>
        public void Dispose()
        {
            // Can be called more than once. No events are raised after this.
            _fileWatcher?.Dispose();
            _fileWatcher = null;
        }
    }
}
