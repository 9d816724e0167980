using System;
using System.Windows;
using System.Windows.Input;
using FTM.Shared;
using FTM.Shared.ViewModels;
namespace FTM.Media.Views
{
    /// <summary>
    /// the viewmodel of sound item that describe a song
    /// </summary>
    class SoundItemVM : BaseVM
    {
        /// <summary>
        /// click event
        /// </summary>
        private readonly Action<SoundItemVM> _clickAction;

        /// <summary>
        /// X, Y and Radius are set from outside, while RawX, RawY and RawRadius stay as given to
        /// the constructor.
        /// </summary>
        private double _x;
        private double _y;
        private double _height;
        private double _width;
        private bool _isPlaying;
        private bool _isDimming;
        private readonly RelayCommand<bool> _leftClickCommand;
        private double _radius;

        /// <summary>
        /// the raw x position(x the default sreen size)
        /// </summary>
        public double RawX { get; }

        /// <summary>
        /// the raw y position(y the default sreen size)
        /// </summary>
        public double RawY { get; }

        /// <summary>
        /// the raw radius(the default sreen size)
        /// </summary>
        public double RawRadius { get; }

        /// <summary>
        /// the x position
        /// </summary>
        public double X
        {
            get => _x;
            set
            {
                // double.Epsilon is the smallest positive double, so only an exactly equal value
                // is skipped.
                if (Math.Abs(_x - value) < double.Epsilon) return;
                _x = value;
                RaisePropertyChanged(nameof(X));
            }
        }

        /// <summary>
        /// the y position
        /// </summary>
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

        /// <summary>
        /// the height
        /// </summary>
        public double Height
        {
            get => _height;
            private set
            {
                // Height and Width raise a change even when the value is the same.
                _height = value;
                RaisePropertyChanged(nameof(Height));
            }
        }

        /// <summary>
        /// the width
        /// </summary>
        public double Width
        {
            get => _width;
            private set
            {
                _width = value;
                RaisePropertyChanged(nameof(Width));
            }
        }

        /// <summary>
        /// the index of playing order
        /// </summary>
        public int PlayIndex { get; set; }

        /// <summary>
        /// the new radius
        /// </summary>
        public double Radius
        {
            get => _radius;
            set
            {
                // Both sides are set to the diameter, e.g. radius 30 gives 60 by 60; Radius raises
                // no change of its own.
                _radius = value;
                Height = _radius * 2;
                Width = _radius * 2;
            }
        }

        /// <summary>
        /// music/song's name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// the identifier of music/song
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// the center point
        /// </summary>
        public Point CenterPoint => new Point(X, Y);

        /// <summary>
        /// if music is playing, maybe   playing or pausing
        /// </summary>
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

        /// <summary>
        /// if the item should be dimmed
        /// it will be true when other song is playing
        /// </summary>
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

        public ICommand LeftClickCommand => _leftClickCommand;

        /// <summary>
        /// the state about zoom
        /// </summary>
        public SoundItemZoomState SoundItemZoomState { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public SoundItemVM(double rawX, double rawY, double rawRadius, Action<SoundItemVM> clickAction)
        {
            this.RawX = rawX;
            this.RawY = rawY;
            RawRadius = rawRadius;
            // Every item starts unzoomed; clickAction may be null, in which case clicks do
            // nothing.
            this.SoundItemZoomState = SoundItemZoomState.UnZoomed;
            _clickAction = clickAction;
            _leftClickCommand = new RelayCommand<bool>(LeftClick);
        }

        /// <summary>
        /// left-click command
        /// </summary>
        private void LeftClick(bool isMoving)
        {
            // The parameter tells whether the pointer was moving, so a click that ends a drag is
            // ignored.
            if (!isMoving) _clickAction?.Invoke(this);
        }
    }
}
