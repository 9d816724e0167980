/*
 * Backs the crop dialog. It asks the model to load the picture, and each loaded image picks one of
 * three view states: the editable original, a cached copy shown read-only with an update option,
 * or a missing file. Each state sets the read-only, message, update-button and file-not-found
 * flags the view binds to. For an original image it also fills the crop rectangle and starts face
 * detection. OK saves the crop against the image's pixel bounds through the model, and every close
 * path stops the model's watching, drops the image and calls ActionCloseWindow with the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FTM.Media.Views.CropMediaDialog.Enums;
using FTM.Media.Views.CropMediaDialog.Model;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.Shared.Controls.WPFControls.ImageViewer2.Tools.ProfileCrop;
using TaldaTor.Shared.Interfaces;
using FontFamily = System.Windows.Media.FontFamily;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Controls;


namespace FTM.Media.Views.CropMediaDialog.ViewModel
{
    public class CropMediaDialogViewModel : ViewModelBase
    {
        private ImageSource _profileImageSource;
        private bool _showFaceHighlightOnStart;
        private bool _isVisibilityUpdateButton;
        private bool _isVisibilityMessage;
        private bool _isFileNotFound;
        private bool _isModeReadOnly;
        private bool _isLoadingComplite;

        public ICropMediaDialogModel Model { get; private set; }
        /// <summary>
        /// The dialog adds its close handler here when this view model becomes its DataContext;
        /// while it is null, CloseWindow skips the call.
        /// </summary>
        public Action<bool?> ActionCloseWindow { get; internal set; }
        public ImageSource ProfileImageSource
        {
            get { return _profileImageSource; }
            private set
            {
                _profileImageSource = value;
                RaisePropertyChanged("ProfileImageSource");
            }
        }
        private Rect _cropRectangle = Rect.Empty;
        public Rect CropRectangle
        {
            get { return _cropRectangle; }
            set
            {
                // Equal values are skipped, so bindings aren't notified again for the same
                // rectangle.
                if (_cropRectangle == value)
                {
                    return;
                }
                _cropRectangle = value;
                RaisePropertyChanged("CropRectangle");
            }
        }
        /// <summary>
        /// Mirrors the model's face-detection flag; CalculateCrop uses it to decide whether faces
        /// are highlighted at start.
        /// </summary>
        public bool IsDetectedFace
        {
            get { return Model.IsFaceDectionEnabled; }
        }
        public IEnumerable<FaceHighlightItemData> DetectedFaces
        {
            get;
            private set;
        }
        public bool ShowFaceHighlightOnStart
        {
            get { return _showFaceHighlightOnStart; }
            private set
            {
                _showFaceHighlightOnStart = value;
                RaisePropertyChanged("ShowFaceHighlightOnStart");
            }
        }
        public bool IsVisibilityUpdateButton
        {
            get { return _isVisibilityUpdateButton; }
            private set
            {
                if (value == _isVisibilityUpdateButton)
                {
                    return;
                }
                _isVisibilityUpdateButton = value;
                RaisePropertyChanged("IsVisibilityUpdateButton");
            }
        }

        public bool IsVisibilityMessage
        {
            get { return _isVisibilityMessage; }
            private set
            {
                if (value == _isVisibilityMessage)
                {
                    return;
                }
                _isVisibilityMessage = value;
                RaisePropertyChanged("IsVisibilityMessage");
            }
        }

        public bool IsFileNotFound
        {
            get { return _isFileNotFound; }
            // Also refreshes FileName, whose text depends on this flag, and the OK command, which
            // is disabled while the file is missing.
            set
            {
                if (value == _isFileNotFound)
                {
                    return;
                }
                _isFileNotFound = value;
                RaisePropertyChanged("IsFileNotFound");
                RaisePropertyChanged("FileName");
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsModeReadOnly
        {
            get { return _isModeReadOnly; }
            set
            {
                if (value == _isModeReadOnly)
                {
                    return;
                }
                _isModeReadOnly = value;
                RaisePropertyChanged("IsModeReadOnly");
            }
        }
        public bool IsLoadingComplite
        {
            get { return _isLoadingComplite; }
            // Notifies on every set, even when the value is unchanged.
            set
            {
                _isLoadingComplite = value;
                RaisePropertyChanged("IsLoadingComplite");
            }
        }
        public string FileName
        {
            get
            {
                // A missing file shows the model's file name wrapped in the not-found warning
                // format.
                return IsFileNotFound
                    ? String.Format(GlobalStrings.FileNotFoundWarning, Model.FileName)
                    : Model.FileName;
            }
        }
        public Brush BackgroundBrush
        {
            get { return CropMediaDialogModel.DrawingColorToBrush(Settings.Default.ControlColor); }
        }

        public RelayCommand UpdatePictureCommand { get; private set; }
        public RelayCommand ClickFileNameCommand { get; private set; }
        public RelayCommand ChangeProfilePictureCommand { get; private set; }
        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand HelpCommand { get; private set; }

        /// <summary>
        /// Saves only when the shown image is a BitmapSource and the update button is hidden, as in
        /// Edit. The bounds are the bitmap's pixel size at 0,0, so a 640x480 image gives
        /// 0,0,640,480; otherwise the window closes with a null result.
        /// </summary>
        private void Apply()
        {
            bool? dialogResult = null;
            var prefferedSizeBitmapSource = ProfileImageSource as BitmapSource;
            if (prefferedSizeBitmapSource != null && !IsVisibilityUpdateButton)
            {
                Model.SaveCropMedia(CropRectangle, new Rect(new System.Windows.Point(), new Size(prefferedSizeBitmapSource.PixelWidth, prefferedSizeBitmapSource.PixelHeight)));
                dialogResult = true;
            }
            CloseWindow(dialogResult);
        }

        /// <summary>
        /// The window closes first; after the first showing, cancel then calls the model's
        /// LinkAddPicture with true.
        /// </summary>
        private void CancelCommandExecute()
        {
            CloseWindow();
            if (!Model.IsFirstTimeShow)
            {
                Model.LinkAddPicture(true);
            }
        }

        private void CloseWindow(bool? result = null)
        {
            // Watching stops and the image is released before the window is told to close.
            Model.StopWatching();
            ProfileImageSource = null;
            ActionCloseWindow?.Invoke(result);
        }

        private void InitCommands()
        {
            // OK can run only while the file is found; the IsFileNotFound setter refreshes this
            // check.
            OkCommand = new RelayCommand(Apply, () => !IsFileNotFound);
            CancelCommand = new RelayCommand(CancelCommandExecute);
            HelpCommand = new RelayCommand(() => { Model.Help(); });
            UpdatePictureCommand = new RelayCommand(() => { Model.LoadOriginalSource(); });
            ClickFileNameCommand = new RelayCommand(Model.ShowFile);
            ChangeProfilePictureCommand = new RelayCommand(() => { Model.LinkAddPicture(false); });
        }

        /// <summary>
        /// Handlers are attached and commands built before LoadImageSource, because a load event
        /// raised during that call reaches code that uses OkCommand and UpdatePictureCommand.
        /// </summary>
        public CropMediaDialogViewModel(ICropMediaDialogModel model)
        {
            Model = model;
            Model.LoadedImageSource += OnLoadedImageSource;
            Model.ImageSourceExistChanged += OnImageSourceExistChanged;
            Model.FacesDetectionComplete += OnFacesDetectionComplete;

            InitCommands();

            Model.LoadImageSource();
        }

        private void OnImageSourceExistChanged(object sender, EventsArgs.FileSourceArgs e)
        {
            IsFileNotFound = !e.IsFileExist;
            // When the file reappears, the message and the update button are shown.
            if (!IsFileNotFound)
            {
                IsVisibilityMessage = true;
                IsVisibilityUpdateButton = true;
            }
            // Refreshes whether the update command can run after the file's presence changes.
            UpdatePictureCommand.RaiseCanExecuteChanged();
        }

        private void OnFacesDetectionComplete(object sender, EventsArgs.CropRectangleArgs e)
        {
            DetectedFaces = e.DetectedFaces;
            RaisePropertyChanged("DetectedFaces");
        }

        private void OnLoadedImageSource(object sender, EventsArgs.CropImageSourceArgs e)
        {
            ProfileImageSource = e.Source;
            // The state comes from the model's file flag and the event's original-image flag;
            // IsLoadingComplite becomes true after every load, whatever the state.
            SetViewState(CalculateState(Model.IsExistFile, e.IsOriginalImage, e.IsImageSizeChanged));
            if (e.IsOriginalImage)
            {
                CalculateCrop(e.IsImageSizeChanged);
            }
            IsLoadingComplite = true;
        }

        private void CalculateCrop(bool isSizeChanged)
        {
            // When the image size changed in edit mode, the stored crop isn't applied and faces
            // are highlighted at start if detection is on; otherwise the model's crop rectangle is
            // used. Face detection starts in both cases.
            var isShowFaceHighlight = isSizeChanged && Model.IsEditMode;

            if (!isShowFaceHighlight)
            {
                CropRectangle = Model.CropRect;
            }

            ShowFaceHighlightOnStart = isShowFaceHighlight && IsDetectedFace;
            Model.StartFaceDetection();
        }

        /// <summary>
        /// A missing file decides first; a present file gives Edit for the original image and
        /// ShowCache otherwise. Example: file present with a cached image gives ShowCache.
        /// </summary>
        private ViewState CalculateState(bool isFileExist, bool isOriginalImage,bool isSizeChanged)
        {
            if (!isFileExist)
            {
                return ViewState.MediaNotFound;
            }

            if (isOriginalImage)
            {
                return ViewState.Edit;
            }

            return ViewState.ShowCache;
        }

        private void SetViewState(ViewState state)
        {
            switch (state)
            {
                case ViewState.Edit:
                    // Edit turns every flag off, so the crop can be changed and OK saves it.
                    IsFileNotFound = IsModeReadOnly = false;
                    IsVisibilityMessage = IsVisibilityUpdateButton = false;
                    break;
                case ViewState.ShowCache:
                    IsFileNotFound = false;
                    // ShowCache is read-only with the message and update button, so Apply won't
                    // save until the original is loaded.
                    IsModeReadOnly = IsVisibilityMessage = IsVisibilityUpdateButton = true;
                    break;
                case ViewState.MediaNotFound:
                    IsVisibilityUpdateButton = false;
                    // MediaNotFound is read-only with the message, has no update button, and OK is
                    // disabled.
                    IsFileNotFound = IsVisibilityMessage = IsModeReadOnly = true;
                    break;
            }
            // Raised again because the IsFileNotFound setter raises FileName only when the flag
            // changes.
            RaisePropertyChanged("FileName");
        }

    }
}
