using System;
using System.Windows;
using FTM.Shared;
using FTM.Shared.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Media.Views.ViewModels
{
    /// <summary>
    /// ViewModel for SpotText
    /// </summary>
    public class SpotTextVM : ViewModelBase
    {
        private readonly AlphaMediaPlayerWpfVM _playerVM;
        private SoundItemVM _soundItem;

        public double TextLeft
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double TextTop
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double TextWidth
        {
            get { return Get<double>(); }
            // The caption's placement depends on its own width and height, so changing either
            // moves it.
            set { Set(value); ReCalculateTitlePosition(); }
        }

        public double TextHeight
        {
            get { return Get<double>(); }
            set { Set(value); ReCalculateTitlePosition(); }
        }

        public string Line1Text
        {
            get { return Get<string>(); }
            // ShowText depends on both lines, so bindings to it are refreshed whenever either line
            // changes.
            set { Set(value); RaisePropertyChanged("ShowText"); }
        }

        public string Line2Text
        {
            get { return Get<string>(); }
            set { Set(value); RaisePropertyChanged("ShowText"); }
        }

        /// <summary>
        /// determine if Title is showed by considering ShowText flag and the title texts
        /// </summary>
        public bool ShowText
        {
            get { return Get<bool>() && (!string.IsNullOrWhiteSpace(Line1Text) || !string.IsNullOrWhiteSpace(Line2Text)); }
            set { Set(value); }
        }

        public SpotTextVM(AlphaMediaPlayerWpfVM playerVM)
        {
            _playerVM = playerVM;
        }

        private bool IsRelationNotSpecified(string relationText)
        {
            if (string.IsNullOrEmpty(relationText)) return true;

            string lowerText = relationText.ToLower();
            // Matching ignores case because both sides are lowercased; null or empty also counts
            // as not specified.
            return lowerText.Equals(GlobalStrings.None.ToLower()) || lowerText.Equals(GlobalStrings.Unknown.ToLower()) || lowerText.Equals(GlobalStrings.Unreleated.ToLower());
        }

        public void SetSpot(SoundItemVM soundItem)
        {
            _soundItem = soundItem;
            SetText(_soundItem);
            ReCalculateTitlePosition();
        }

        /// <summary>
        /// Calculate proper position for TitleText
        /// Title should be on the outside of SoundSpotImage but not outside of player's visible area
        /// </summary>
        public void ReCalculateTitlePosition()
        {
            if (_soundItem == null) return;
            // The scaled image is centred in the player. Example: a player 800 wide with an image
            // 600 wide gives a left offset of 100.
            var playerLeft = (_playerVM.PlayerWidth - _playerVM.ScaledImageWidth) / 2;
            var playerTop = (_playerVM.PlayerHeight - _playerVM.ScaledImageHeight) / 2;
            // From here x and y are treated as the spot's centre, so the edge checks below use
            // plus or minus the radius.
            var x = _soundItem.X + playerLeft + _soundItem.Radius;
            var y = _soundItem.Y + playerTop + _soundItem.Radius;

            var visibleAreaLeft = playerLeft;
            var visibleAreaTop = playerTop;

            //note: player's image has origin at left-top
            var visibleAreaRight = _playerVM.ScaledImageWidth + playerLeft;
            var visibleAreaBottom = _playerVM.ScaledImageHeight + playerTop;

            // Keeps each pair ordered so the checks below compare against the smaller edge.
            if (visibleAreaRight < visibleAreaLeft)
                Utils.Swap(ref visibleAreaLeft, ref visibleAreaRight);
            if (visibleAreaBottom < visibleAreaTop)
                Utils.Swap(ref visibleAreaTop, ref visibleAreaBottom);

            var radius = _soundItem.Radius;
            //try to draw title at the top of sound-spot
            if (y - radius - TextHeight >= visibleAreaTop)
            {
                y = y - radius - TextHeight;

                x -= TextWidth / 2;
            }
            //else try to draw title at the bottom of sound-spot
            else if (y + radius <= visibleAreaBottom)
            {
                y = y + radius;

                x -= TextWidth / 2;
            }
            //else try to draw title at the left of sound-spot
            else if (x - radius - TextWidth >= visibleAreaLeft)
            {
                x = x - radius - TextWidth;

                y -= TextHeight / 2;
            }
            //else try to draw title at the right of sound-spot
            else if (x + radius + TextWidth <= visibleAreaRight)
            {
                x = x + radius;

                y -= TextHeight / 2;
            }
            //else try to draw title at the top-left of sound-spot
            else if (TextWidth <= radius && TextHeight <= radius)
            {
                x -= radius;
                y = y + radius - TextHeight;
            }

            SetPosition(new Point(x, y));
        }

        public void SetText(SoundItemVM soundItem)
        {
            Line1Text = soundItem.Title;
            Line2Text = !string.IsNullOrWhiteSpace(soundItem.NickName) ? soundItem.NickName : IsRelationNotSpecified(soundItem.Relation) ? string.Empty : soundItem.Relation;

            // The fallback keeps a spot with no title, nickname or relation from hiding its
            // caption, since ShowText needs a non-blank line.
            if (string.IsNullOrWhiteSpace(Line1Text) && string.IsNullOrWhiteSpace(Line2Text))
            {
                Line1Text = GlobalStrings.Untitled;
            }
        }

        public void SetPosition(Point textPosition)
        {
            TextLeft = textPosition.X;
            TextTop = textPosition.Y;
        }

        /// <summary>
        /// Sets the text visibility and, when a duration is given, reverts it after that time
        /// </summary>
        public async Task SetShowTextForATime(bool isShow, int durationInMillis = -1, CancellationToken token = default(CancellationToken))
        {
            ShowText = isShow;

            // A negative duration (the default -1) sets visibility permanently. Otherwise the
            // opposite value is applied after the delay, after cancellation or immediately for
            // zero, because the catch swallows the cancellation and the finally always runs.
            if (durationInMillis <= -1) return;

            try
            {
                await Task.Delay(durationInMillis, token);
            }
            catch
            {
                //ignore!
            }
            finally
            {
                ShowText = !isShow; //hide
            }
        }
    }
}
