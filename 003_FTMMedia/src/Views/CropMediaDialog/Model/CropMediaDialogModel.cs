using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using FTM.Shared.Controls;
using FTM.Shared.Controls.WPFControls.ImageViewer2.Tools.ProfileCrop;
using FTM.Shared.Logging;
using FTM.Media.Views.CropMediaDialog.EventsArgs;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Size = System.Windows.Size;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using FTM.Media.Views.CropMediaDialog.Services;
using FTM.Shared;

namespace FTM.Media.Views.CropMediaDialog.Model
{
    /// <summary>
    ///   Model for media crop dialog
    /// </summary>
    public class CropMediaDialogModel : ICropMediaDialogModel, IDisposable
    {
        #region fields

        private IMediaCropDialogController _controller;

        /// <summary>
        ///   Service for manage loaded image and face detection
        /// </summary>
        private ImageLoaderAndFaceDetectionService _imageManager;

        /// <summary>
        ///   Service to track external file attachment: delete and restore file
        /// </summary>
        private ImageWatcherService _imageWatcher;

        /// <summary>
        ///   Dipatcher of current thread
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        ///   Represents cropped media info about original 
        /// </summary>
        private readonly IFtmCroppedMedia _croppedMedia;
      
        /// <summary>
        ///   Path to original image file
        /// </summary>
        private string _originalFilePath;

        /// <summary>
        ///   Path to current file displayed on image view
        /// </summary>
        private string _cacheFilePath;

        /// <summary>
        /// Cached ProfileCrop info, loaded from database
        /// </summary>
        private CropRect _cropRect;

        #endregion

        #region Events

        /// <summary>
        ///   Occured once after loading image source
        /// </summary>
        public event EventHandler<CropImageSourceArgs> LoadedImageSource;

        /// <summary>
        /// Occurs once after detecting faces
        /// </summary>
        public event EventHandler<CropRectangleArgs> FacesDetectionComplete;

        /// <summary>
        /// Occured when external attachment of file is deleted or restored
        /// </summary>
        public event EventHandler<FileSourceArgs> ImageSourceExistChanged;

        #endregion

        #region Properties

        /// <summary>
        ///   Gets media that attached to Media Edit Dialog
        /// </summary>
        public IMedia Media { get; private set; }

        /// <summary>
        ///  Gets a value indicating the size of the original image or cached file is changed
        /// </summary>
        public bool IsImageSizeChanged { get; private set; }


        /// <summary>
        ///  Gets a value indicating original image is changed
        /// </summary>
        public bool IsOriginalImageChanged { get; private set; }

        /// <summary>
        ///  Gets a value indicating dialog is showing first time
        /// </summary>
        public bool IsFirstTimeShow => _controller?.HasProfilePricture != true;

        /// <summary>
        ///  Gets a value indicating whether the image files on disk or attached to database
        /// </summary>
        public bool IsExistFile => _imageWatcher?.IsExistFile == true;

        /// <summary>
        ///   Gets a value indicating the cached edit image file exist
        /// </summary>
        public bool IsExistProfilePicture => !string.IsNullOrEmpty(_cacheFilePath) && IsEditMode;

        /// <summary>
        ///   Gets ProfileCrop info of gotten database file
        /// </summary>
        public Rect CropRect => _cropRect ?? Rect.Empty;

        /// <summary>
        ///   Gets loaded image source
        /// </summary>
        public BitmapSource ImageSource => _imageManager.ImageSource;

        /// <summary>
        ///   Gets name of getten file
        /// </summary>
        public string FileName => _imageWatcher?.FileName;

        /// <summary>
        ///   Gets a value indicating whether the EditCropRect mode is enabled
        /// </summary>
        public bool IsEditMode { get; private set; }

        /// <summary>
        ///   Gets a value indicating whether the image file is load from any accessible source
        /// </summary>
        public bool HasValidPicture { get; private set; }

        /// <summary>
        ///   Gets a value indicating whether the face detection is enabled
        /// </summary>
        public bool IsFaceDectionEnabled
        {
            // Always true; assigned values are ignored.
            get { return true; }
            set { ;}
        }
        #endregion
        #region Contructors

        /// <summary>
        /// Watches and loads the source media file when there is one, otherwise the cropped file
        /// itself.
        /// </summary>
        public CropMediaDialogModel(IMediaCropDialogController controller, IFtmCroppedMedia croppedMedia)
            : this(croppedMedia.SourceMedia == null ? croppedMedia.Filename : croppedMedia.SourceMedia.Filename)
        {
            _controller = controller;

            _croppedMedia = croppedMedia;
            // Null when the shape is not a CropRect, in which case CropRect returns Rect.Empty.
            _cropRect = croppedMedia.CropShape as CropRect;
            IsImageSizeChanged = croppedMedia.IsImageSizeChanged;
            // A thumbnail alone means there is no full picture to show.
            HasValidPicture = !croppedMedia.HasThumbnailOnly;
            IsOriginalImageChanged = croppedMedia.IsOriginalImageChanged;
            // The cropped file is the fallback image when the original has changed or is missing.
            _cacheFilePath = croppedMedia.Filename;
            IsEditMode = true;
        }

        /// <summary>
        ///   Creates CropMediaDialogModel from Media
        /// </summary>
        /// <param name="media">media interface</param>
        public CropMediaDialogModel(IMediaCropDialogController controller, IMedia media)
            : this(media.Filename)
        {
            _controller = controller;

            Media = media;
            HasValidPicture = media != null;
            // A plain media has no earlier crop, so it is flagged as size-changed and loaded from
            // the original.
            IsImageSizeChanged = true;
            IsOriginalImageChanged = false;
            _cacheFilePath = null;

            // check external file is still exist
            if (!_imageWatcher.IsExistFile)
            {
                // try to recover it from another sources
                TryRecovery();
            }
        }

        /// <summary>
        ///   Creates CropMediaDialogModel from filePath.
        /// </summary>
        /// <param name="filePath">path to image file</param>
        protected CropMediaDialogModel(string filePath)
        {
            _originalFilePath = filePath;
            // Watcher events come from pool threads and are marshalled to this dispatcher.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _imageWatcher = new ImageWatcherService(filePath);
            _imageWatcher.ImageDeleted += ImageWatcherFileDeleted;
            _imageWatcher.ImageRestored += ImageWatcherFileFound;
            // May raise ImageDeleted synchronously here, before any caller can subscribe to
            // ImageSourceExistChanged.
            _imageWatcher.InitFileSystemWatecher();
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Loads media image source
        /// </summary>
        public void LoadImageSource()
        {
            // choose which file need to load
            string fileToLoad = string.Empty;

            // The cached crop is shown when the original has changed or is gone. Without a cache,
            // the original path is tried anyway.
            if (IsOriginalImageChanged || !_imageWatcher.IsExistFile)

            {
                // choose cached file if exist otherwise load original file
                fileToLoad = string.IsNullOrEmpty(_cacheFilePath)
                    ? _originalFilePath
                    : _cacheFilePath;
            }
            else
            {
                fileToLoad = _originalFilePath;
            }

            // load bitmap image from source
            LoadBitmapImage(fileToLoad, fileToLoad.Equals(_originalFilePath));
        }

        /// <summary>
        ///  Start perform faces detection  
        /// </summary>
        public void StartFaceDetection()
        {
            // Does nothing until LoadImageSource or LoadOriginalSource has run.
            _imageManager?.BeginFaceDetection();
        }

        /// <summary>
        ///   Returns information about cropping profile picture
        /// </summary>
        /// <param name="cropRect">Gets ProfileCrop range coords</param>
        /// <param name="imageRect">Gets actual rect value in image coords</param>
        public void SaveCropMedia(Rect cropRect, Rect imageRect)
        {
            _controller.LinkAndSetMediaPhoto(cropRect, imageRect);
        }

        /// <summary>
        ///   Clicked show file button
        /// </summary>
        public void ShowFile()
        {
            // check does the source file still exist
            if (_imageWatcher.IsExistFile)
            {
                _controller.OpenSourceMedia();
            }
            else
            {
                // try to recover an lodad medias
                TryRecovery();
            }
        }

        /// <summary>
        ///  Method to load image source via another sources
        /// </summary>
        private void TryRecovery()
        {
            // save old filehash
            var oldFileHash = GetFileHash();

            // May return null. In that case Media is null, HasValidPicture is false and nothing is
            // reloaded.
            this.Media = _controller.TryRecoveryMedia();

            HasValidPicture = Media != null;

            if (!HasValidPicture)
            {
                return;
            }

            // Treated as a new image unless the old hash is known and equal. A missing old hash
            // gives null, which is not true, so the crop is reset.
            LoadNewMedia(Media, oldFileHash?.Equals(Media.FileHash) != true);
        }

        private string GetFileHash()
        {
            // Hash source order is the current media, then the hash stored with the crop shape,
            // else null.
            if (Media != null)
                return Media.FileHash;

            if (_croppedMedia?.CropShape != null)
                return _croppedMedia.CropShape.OriginalFileHash;
            return null;
        }

        /// <summary>
        ///   View Help file of this module
        /// </summary>
        public void Help()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic,
                    "/z_CS_Help/Edit_Profile_Picture.htm");
        }

        /// <summary>
        ///   Converts System.Drawing.Color structure to System.Windows.Media.Brush
        /// </summary>
        /// <param name="dColor">Gets System.Drawing.Color structure</param>
        /// <returns>System.Windows.Media.Brush Structure </returns>
        public static Brush DrawingColorToBrush(System.Drawing.Color dColor)
        {
            return new SolidColorBrush(dColor.ToMediaColor());
        }

        /// <summary>
        ///   Loads original file image source
        /// </summary>
        public void LoadOriginalSource()
        {
            if (!string.IsNullOrEmpty(_originalFilePath))
            {
                // create bitmap using original file path 
                LoadBitmapImage(_originalFilePath, isOriginalImage: true);
            }
        }

        /// <summary>
        ///   Disables watching on file
        /// </summary>
        public void StopWatching()
        {
            // After this, IsExistFile keeps its last value because no more events arrive.
            _imageWatcher?.Dispose();
        }

        /// <summary>
        ///   Clicked on link button
        /// </summary>
        public void LinkAddPicture(bool reload = false)
        {
            _controller.OpenDialogLinkAddPicture(reload);
        }

        private void LoadBitmapImage(string filePath, bool isOriginalImage)
        {
            try
            {
                // Only one loader is kept, so the previous one's bitmap and stream are released
                // first.
                _imageManager?.Dispose();

                _imageManager = new ImageLoaderAndFaceDetectionService(filePath);

                // create subscribers
                _imageManager.ImageLoaded += (s, e) =>
                {
                    // occur event to connect ImageSource with TopicImageViewer control
                    LoadedImageSource?.Invoke(this, new CropImageSourceArgs(e.Source, isOriginalImage, IsImageSizeChanged));
                };

                _imageManager.CropRectangleLoaded += (s, e) =>
                {
                    // occur event to create FacesRectangle with existing CropRectangles
                    FacesDetectionComplete?.Invoke(this, e);
                };

                // Throws FileNotFoundException synchronously when the file is missing, and that
                // case falls through to recovery.
                _imageManager.BeginLoadImage();
            }
            catch (FileNotFoundException)
            {
                TryRecovery();
            }
        }

        private void LoadNewMedia(IMedia media, bool isNewImage)
        {
            IsImageSizeChanged = isNewImage;
            IsOriginalImageChanged = isNewImage;
            _cacheFilePath = null;
            _originalFilePath = media.Filename;
            // Captured again so watcher events go to the thread that calls this method.
            _dispatcher = Dispatcher.CurrentDispatcher;
            // The old watcher is stopped first so events for the previous file no longer arrive.
            StopWatching();
            _imageWatcher = new ImageWatcherService(media.Filename);
            _imageWatcher.ImageDeleted += ImageWatcherFileDeleted;
            _imageWatcher.ImageRestored += ImageWatcherFileFound;
            _imageWatcher.InitFileSystemWatecher();
            if (isNewImage)
            {
                // A crop made on a different image does not apply.
                _cropRect = null;
            }

            LoadBitmapImage(_originalFilePath, isOriginalImage: true);
        }

        private void ImageWatcherFileDeleted(object sender, FileSourceArgs e)
        {
            // Invoke blocks the watcher thread until the handlers finish. On the dispatcher's own
            // thread it runs inline.
            _dispatcher.Invoke(() => { ImageSourceExistChanged?.Invoke(this, e); });
        }

        private void ImageWatcherFileFound(object sender, FileSourceArgs e)
        {
            _dispatcher.Invoke(() => { ImageSourceExistChanged?.Invoke(this, e); });
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Releases all resources used by the current CropMediaDialogModel.
        /// </summary>
        public void Dispose()
        {
            _imageManager?.Dispose();
            // Never null here: every constructor path creates a watcher, and LoadNewMedia replaces
            // it.
            _imageWatcher.Dispose();
        }

        #endregion
    }
}
