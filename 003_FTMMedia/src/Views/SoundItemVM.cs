/*
 * View model for one tap spot on screen. It wraps an IAWTapSpot and keeps the spot's raw position
 * and radius apart from the layout values X, Y, Width and Height. It also holds the playing,
 * dimming and selection flags that the view binds to. Clicks, double-clicks, drags and resizes
 * come in as commands and are forwarded to callbacks given by the owner, so this class decides
 * nothing about them itself. SetAudioFile records the audio path and, if the file exists, reads
 * its MPEG4 metadata.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;

namespace FTM.Media.Views
{
    [System.Diagnostics.DebuggerDisplay("State:{SoundItemZoomState} IsPlaying:{IsPlaying} IsDimming:{IsDimming}")]
    public class SoundItemVM : ViewModelBase
    {
        /// <summary>
        /// Callbacks supplied by the owner; each may be null, in which case the matching command
        /// does nothing.
        /// </summary>
        private readonly Action<SoundItemVM, bool> _clickAction;
        private readonly Action<SoundItemVM> _doubleClickAction;
        private readonly Action<SoundItemVM, (double changeInX, double changeInY)> _onMoveAction;
        private readonly Action<SoundItemVM, (double changeInWidth, double changeInHeight)> _onResizeAction;

        private double _x;
        private double _y;
        private double _height;
        private double _width;
        private bool _isPlaying;
        private bool _isDimming;
        private bool _isSelected;

        private readonly RelayCommand<bool> _leftClickCommand;
        private readonly RelayCommand<bool> _doubleClickCommand;
        private readonly RelayCommand<(double, double)> _onMoveCommand;
        private readonly RelayCommand<(double, double)> _onResizeCommand;
        private double _radius;
        /// <summary>
        /// awSpot must not be null: the constructor reads its Skipped flag, and Title reads it
        /// without a null check.
        /// </summary>
        private readonly IAWTapSpot _awTapSpot;

        public string SpotId => _awTapSpot?.Id;

        public IEnumerable<IAWTapAudioFragment> AudioFragments => _awTapSpot?.MediaFragments;

        public long PersonId { get; set; }

        /// <summary>
        /// Raw values are stored as given; nothing in this class turns them into X, Y or Radius.
        /// </summary>
        public double RawX { get; set; }

        public double RawY { get; set; }

        public double RawRadius { get; set; }

        public bool IsSkipped { get; }

        public double X
        {
            get => _x;
            set
            {
                // The epsilon test skips notification only for practically identical values.
                if (Math.Abs(_x - value) < double.Epsilon) return;
                _x = value;
                RaisePropertyChanged(nameof(X));
            }
        }
        public double Y
        {
            get => _y;
            set
            {
                if (Math.Abs(_y - value) < double.Epsilon) return;
                _y = value;
                RaisePropertyChanged(nameof(Y));
            }
        }

        public double Height
        {
            get => _height;
            set
            {
                // Width and Height always notify, even when the value is unchanged, and they also
                // notify Area because Area is derived from them.
                _height = value;
                RaisePropertyChanged(nameof(Height));
                RaisePropertyChanged(nameof(Area));
            }
        }
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                RaisePropertyChanged(nameof(Width));
                RaisePropertyChanged(nameof(Area));
            }
        }

        /// <summary>
        /// IsIntro and IsFullScreen share one rule and are true for a radius of zero, a negative
        /// radius or NaN, since !(NaN &gt; 0) is true.
        /// </summary>
        public bool IsIntro => !(RawRadius > 0);
        public bool IsFullScreen => !(RawRadius > 0);

        public double Radius
        {
            get => _radius;
            set
            {
                _radius = value;
                // Sets a square of the diameter; for example, radius 15 gives 30 × 30 and an Area
                // of 900. Radius itself raises no notification.
                Height = _radius * 2d;
                Width = _radius * 2d;
            }
        }

        public string NickName => _awTapSpot?.NickName ?? string.Empty;

        public string Relation => _awTapSpot?.RelationText ?? string.Empty;

        public string Title => _awTapSpot.Title;

        /// <summary>
        /// The stored flag is combined with a non-blank title, so the getter returns false for an
        /// empty title even after ShowTitle is set to true.
        /// </summary>
        public bool ShowTitle { get => Get<bool>(nameof(ShowTitle)) && !string.IsNullOrWhiteSpace(Title); set => Set(value, nameof(ShowTitle)); }

        public string Id { get; set; }

        public string AudioFilePath { get; private set; }

        public MPEG4.IMPEG4Info MPEG4Info { get; private set; }

        public Point CenterPoint => new Point(X, Y);

        /// <summary>
        /// X and Y are the centre; for example, X = 100, Y = 50 and a size of 30 × 30 give Rect(85,
        /// 35, 30, 30).
        /// </summary>
        public Rect Bounds => new Rect(X - Width / 2, Y - Height / 2, Width, Height);

        public double Area => Width * Height;

        public bool IsPlaying
        {
            get => _isPlaying;
            set
            {
                if (_isPlaying == value) return;
                _isPlaying = value;
                RaisePropertyChanged(nameof(IsPlaying));
            }
        }

        public bool IsDimming
        {
            get => _isDimming;
            set
            {
                if (_isDimming == value) return;
                _isDimming = value;
                RaisePropertyChanged(nameof(IsDimming));
            }
        }

        public bool IsSelected
        {
            // Full-screen items never report as selected, whatever was stored; the setter compares
            // against the raw field.
            get => _isSelected && !IsFullScreen;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public ICommand LeftClickCommand => _leftClickCommand;
        public ICommand DoubleClickCommand => _doubleClickCommand;
        public ICommand OnMoveCommand => _onMoveCommand;
        public ICommand OnResizeCommand => _onResizeCommand;

        public SoundItemZoomState SoundItemZoomState { get; set; }

        public SoundItemVM(
            IAWTapSpot awSpot,
            double rawX,
            double rawY,
            double rawRadius,
            Action<SoundItemVM, bool> clickAction,
            Action<SoundItemVM> doubleClickAction,
            Action<SoundItemVM, (double changeInX, double changeInY)> onMoveAction,
            Action<SoundItemVM, (double changeInWidth, double changeInHeight)> onResizeAction)
        {
            _awTapSpot = awSpot;
            RawX = rawX;
            RawY = rawY;
            RawRadius = rawRadius;
            IsSkipped = awSpot.Skipped;
            SoundItemZoomState = SoundItemZoomState.UnZoomed;

            _clickAction = clickAction;
            _doubleClickAction = doubleClickAction;
            _onMoveAction = onMoveAction;
            _onResizeAction = onResizeAction;

            // Each command wraps a private handler that filters the input or passes it on to the
            // owner's callback.
            _leftClickCommand = new RelayCommand<bool>(LeftClick);
            _doubleClickCommand = new RelayCommand<bool>(DoubleClick);
            _onMoveCommand = new RelayCommand<(double, double)>(OnMove);
            _onResizeCommand = new RelayCommand<(double, double)>(OnResize);
        }

        /// <summary>
        /// The argument is an is-moving flag, so a click that ends a drag is ignored. The
        /// callback's bool is always false from here.
        /// </summary>
        private void LeftClick(bool isMoving)
        {
            if (!isMoving) _clickAction?.Invoke(this, false);
        }

        private void DoubleClick(bool isMoving)
        {
            if (!isMoving) _doubleClickAction?.Invoke(this);
        }

        /// <summary>
        /// Move and resize deltas are passed on unchanged; the owner applies them.
        /// </summary>
        private void OnMove((double changeInX, double changeInY) changes)
        {
            _onMoveAction?.Invoke(this, changes);
        }

        private void OnResize((double changeInWidth, double changeInHeight) changes)
        {
            _onResizeAction?.Invoke(this, changes);
        }

        /// <summary>
        /// The path is stored even when the file is missing or unreadable. In those cases MPEG4Info
        /// keeps whatever value it had before, because a read failure is swallowed.
        /// </summary>
        public void SetAudioFile(string audioFilePath)
        {
            AudioFilePath = audioFilePath;
            try
            {
                if (FileUtils.Exists(audioFilePath))
                    MPEG4Info = MPEG4.MPEG4MovieInfo.ReadMovieInfo(audioFilePath);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
