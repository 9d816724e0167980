/*
 * Feeds one image file to the crop dialog. An ImageLoaderAndFaceDetectionService loads the image
 * and finds faces, an ImageWatcherService watches the file for deletion and restoration, and the
 * cropped result is stored in Bitmap. Loader events are re-raised as the dialog-facing events.
 * Watcher events are marshalled onto the dispatcher of the thread that built the model. The model
 * holds at most one loader and one watcher, and each is unhooked and disposed before it is
 * replaced or on Dispose.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using FTM.Media.Views.CropMediaDialog.EventsArgs;
using FTM.Media.Views.CropMediaDialog.Model;
using FTM.Media.Views.CropMediaDialog.Services;
using FTM.Shared;
using FTM.Shared.Controls.ImageProcessing;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;

namespace FTM.UI.TreeSharingModule.Views.Shared
{
    public class PhotoUploaderCropModel : ICropMediaDialogModel, IDisposable
    {
        /// <summary>
        /// The current thread's dispatcher is captured here, so the model must be built on the UI
        /// thread that will receive ImageSourceExistChanged.
        /// </summary>
        public PhotoUploaderCropModel(string filePath, Func<string> newFileSelector)
        {
            _originalFilePath = filePath;
            _newFileSelector = newFileSelector;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _imageWatcher = new ImageWatcherService(filePath);
            _imageWatcher.ImageDeleted += ImageWatcherFileDeleted;
            _imageWatcher.ImageRestored += ImageWatcherFileFound;
            _imageWatcher.InitFileSystemWatecher();
        }
        /// <summary>
        /// A second call returns at once, and both teardown helpers also tolerate services that are
        /// already null.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            StopWatching();
            StopManager();
            _disposed = true;
        }
        /// <summary>
        /// Stays null until SaveCropMedia succeeds.
        /// </summary>
        public BitmapSource Bitmap { get; private set; }

        /// <summary>
        /// Starts as Rect.Empty and is reset to it when another file is picked; no member here
        /// assigns any other value.
        /// </summary>
        public Rect CropRect { get; private set; } = Rect.Empty;
        public event EventHandler<CropImageSourceArgs> LoadedImageSource;

        public event EventHandler<CropRectangleArgs> FacesDetectionComplete;

        public event EventHandler<FileSourceArgs> ImageSourceExistChanged;

        private void ImageWatcherFileDeleted(object sender, FileSourceArgs e)
        {
            // Invoke runs the handler synchronously on the captured dispatcher thread, so
            // listeners can touch UI objects whichever thread the watcher raised on.
            _dispatcher.Invoke(() => ImageSourceExistChanged?.Invoke(this, e));
        }
        private void ImageWatcherFileFound(object sender, FileSourceArgs e)
        {
            _dispatcher.Invoke(() => ImageSourceExistChanged?.Invoke(this, e));
        }
        /// <summary>
        /// Requires a loader: _imageManager is null before the first load and after Dispose.
        /// </summary>
        public BitmapSource ImageSource => _imageManager.ImageSource;


        public string FileName => _imageWatcher?.FileName;

        /// <summary>
        /// Fixed settings: the crop dialog always gets edit mode, face detection and first-time
        /// display.
        /// </summary>
        public bool IsEditMode => true;

        public bool IsFaceDectionEnabled => true;

        public bool IsFirstTimeShow => true;

        /// <summary>
        /// False when no watcher exists, for example after StopWatching or Dispose.
        /// </summary>
        public bool IsExistFile => _imageWatcher?.IsExistFile ?? false;

        private string _originalFilePath;
        private Func<string> _newFileSelector;
        private ImageLoaderAndFaceDetectionService _imageManager;
        private ImageWatcherService _imageWatcher;
        private Dispatcher _dispatcher;
        private bool _disposed;

        public void LoadImageSource()
        {
            LoadBitmapImage(_originalFilePath, true);
        }

        /// <summary>
        /// Both load methods read _originalFilePath, which LinkAddPicture may have replaced, so
        /// "original" means the currently selected file.
        /// </summary>
        public void LoadOriginalSource()
        {
            LoadBitmapImage(_originalFilePath, true);
        }

        private void LoadBitmapImage(string filePath, bool isOriginalImage)
        {
            // The previous loader is unhooked and disposed first, so its late events cannot reach
            // the dialog. Results then arrive through OnImageLoaded and OnCropRectangleLoaded.
            StopManager();
            _imageManager = new ImageLoaderAndFaceDetectionService(filePath);
            _imageManager.ImageLoaded += OnImageLoaded;
            _imageManager.CropRectangleLoaded += OnCropRectangleLoaded;
            _imageManager.BeginLoadImage();
        }
        private void OnImageLoaded(object sender, ImageSourceArgs e)
        {
            LoadedImageSource?.Invoke(this, new CropImageSourceArgs(e.Source, true, true));

        }

        private void OnCropRectangleLoaded(object sender, CropRectangleArgs e)
        {
            FacesDetectionComplete?.Invoke(this, e);
        }

        public void SaveCropMedia(Rect cropRect, Rect imageRect)
        {
            // Example: an image rect of (0,0,400,300) and a crop rect of (350,250,100,100)
            // intersect to (350,250,50,50). A crop wholly outside the image gives an empty rect
            // and leaves Bitmap unchanged.
            var intersectRect = Rect.Intersect(imageRect, cropRect);
            if (intersectRect.IsEmpty || ImageSource == null)
            {
                return;
            }

            Bitmap = ImageUtils.GetProfileImageSource(ImageSource, intersectRect);
        }

        public void ShowFile()
        {
            try
            {
                // Failures opening the file are swallowed; the method reports no error.
                FileUtils.Open(_originalFilePath, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user switch files from inside the dialog. A cancelled pick, or the same path by
        /// ordinal (case-sensitive) comparison, changes nothing. Otherwise the watcher is replaced,
        /// the crop rectangle is reset and the new file is loaded. Exceptions are swallowed, which
        /// leaves whatever state was reached before the failure.
        /// </summary>
        public void LinkAddPicture(bool reload = false)
        {
            try
            {
                var filePath = _newFileSelector?.Invoke();
                if (string.IsNullOrEmpty(filePath))
                {
                    return;
                }

                if (string.CompareOrdinal(filePath, _originalFilePath) == 0)
                {
                    return;
                }

                
                // A watcher is bound to its path when constructed, so a new file needs a new
                // watcher, and the old one is unhooked and disposed first.
                StopWatching();
                _originalFilePath = filePath;
                CropRect = Rect.Empty;
                _imageWatcher = new ImageWatcherService(_originalFilePath);
                _imageWatcher.ImageDeleted += ImageWatcherFileDeleted;
                _imageWatcher.ImageRestored += ImageWatcherFileFound;
                _imageWatcher.InitFileSystemWatecher();
                LoadBitmapImage(_originalFilePath, true);
                
            }
            catch
            {
                //ignored
            }
        }

        public void StartFaceDetection()
        {
            // Does nothing when no loader exists; results return through FacesDetectionComplete.
            _imageManager?.BeginFaceDetection();
        }

        /// <summary>
        /// Unsubscribes before disposing and nulls the field, so afterwards FileName is null and
        /// IsExistFile is false, and repeated calls return at once.
        /// </summary>
        public void StopWatching()
        {
            if (_imageWatcher == null)
            {
                return;
            }

            _imageWatcher.ImageDeleted -= ImageWatcherFileDeleted;
            _imageWatcher.ImageRestored -= ImageWatcherFileFound;
            _imageWatcher.Dispose();
            _imageWatcher = null;
        }

        private void StopManager()
        {
            if (_imageManager == null)
            {
                return;
            }

            // Handlers are removed before disposing so a loader that finishes late cannot raise
            // LoadedImageSource or FacesDetectionComplete for a replaced file.
            _imageManager.CropRectangleLoaded -= OnCropRectangleLoaded;
            _imageManager.ImageLoaded -= OnImageLoaded;
            _imageManager.Dispose();
            _imageManager = null;
        }

        /// <summary>
        /// Empty, so a help request from the crop dialog does nothing for this model.
        /// </summary>
        public void Help()
        {
        }

    }
}
