/*
 * Drives a WPF photo player that shows one story image with circular sound spots, plays a
 * background track plus each spot's audio fragments, and animates zoom and dimming onto each spot
 * in turn. DisplayStory, DisplayPerson and album navigation assign AlbumWalkTapFile, whose setter
 * runs Refresh to stop playback, load the photo bytes and rebuild SoundItems from the tap file's
 * spots. Play then takes one of three paths: a timed photo-only pass when there is no sound,
 * background audio alone when no spot remains after skips, or a loop that zooms in on each spot,
 * plays it and zooms out before moving on. Cancellation flows from _stopCts through linked sources
 * for the current spot and each zoom, which Stop, Next and Prev cancel. Awaitable gates keep a new
 * display or play from starting before the previous one has finished its cleanup.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using FTM.Media.Views.ViewModels;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.SmartClient.Library;
using MPEG4;

#endregion

namespace FTM.Media.Views
{
	/// <summary>
	/// Exposes commands and bindable state for the player view. Most properties store values
	/// through the base class's Get and Set helpers. Width, height, scale and radius use backing
	/// fields with an epsilon comparison, so a change smaller than Double.Epsilon raises no
	/// notification.
	/// </summary>
	public class AlphaMediaPlayerWpfVM : ViewModelBase, IAwPlayerVM, IVolumable, INotifyPropertyChanged, IDisposable
	{
		#region Constants

		/// <summary>
		/// Durations are in milliseconds. The first item of a full play gets the longer zoom-in,
		/// and later items get ZoomInAnimationDuration. PerformSoundSpot uses
		/// LastZoomInAnimationDuration as the zoom-out length after the last item.
		/// </summary>
		private const Int32 FirstZoomInAnimationDuration = 1500;
		private const Int32 LastZoomInAnimationDuration = 1500;
		private const Int32 ZoomInAnimationDuration = 1000;
		private const Int32 ZoomOutAnimationDuration = 500;
		private const Int32 CreditsDuration = 2000;
		private const Int32 BackgroundSoundFadeOutDuration = 1000;
		/// <summary>
		/// Floor for a playback pass. PlayBackgroundSound pads shorter tracks up to this length,
		/// and PlaySoundItem waits this long during full play when a fragment file is missing.
		/// </summary>
		private const Int32 MinSoundPlaybackDuration = 7500;
    /// <summary>
    /// Captions for clips longer than this are shown for this long only. Shorter clips pass -1
    /// instead.
    /// </summary>
    private const Int32 MaxSpotTextShowDuration = 7000;
		/// <summary>
		/// Pause before the first item of a full play starts.
		/// </summary>
		private const Int32 IntroOrSpotSoundPlayDelay = 2000;
		/// <summary>
		/// Used by LeftClickExecute through _hideUnusedControlsDelay: the buttons hide again this
		/// long after a click while full play runs.
		/// </summary>
		private const Int32 HideUnusedControlsAfterDelay = 5000;
		/// <summary>
		/// Length of the timed pass for a story with no sound at all.
		/// </summary>
		private const Int32 PhotoOnlyPlaybackDuration = 6000;
    private const Int32 AWStorySaveTimerDelay = 1000;

		#endregion

		#region Debug

		public Boolean ShowDebugInfo
		{
			// Fixed at false, so anything bound to it stays hidden.
			get { return false; }
		}

		#endregion

		#region Private Fields

    private Double _scaledImageWidth;
		private Double _scaledImageHeight;
		private BitmapImage _photoImage;
		/// <summary>
		/// Holds the bytes that PhotoImage reads as its StreamSource. GetPhoto disposes the
		/// previous stream before loading a new one, and Dispose releases the last one.
		/// </summary>
		private MemoryStream _photoImageStream;
		private Point _spotPoint;
		private Double _spotPointRadius;
		private Double _currentVolume;
		private Double _playerWidth = 200;
		private Double _playerHeight = 100;
		/// <summary>
		/// Ends a whole playback. StopExecute cancels it, and Play, DisplayPerson or a spot click
		/// create a fresh one when it is null or already cancelled.
		/// </summary>
		private CancellationTokenSource _stopCts;
		/// <summary>
		/// Linked to the stop token for the item being played in the full-play loop, and cleared
		/// after each item. CanNextExecute and CanPrevExecute treat null as nothing to skip.
		/// </summary>
		private CancellationTokenSource _spotStopCts;
		/// <summary>
		/// Linked sources for the current zoom-in and zoom-out animations. Next and Prev can cancel
		/// a zoom-out between items without cancelling the whole play.
		/// </summary>
		private CancellationTokenSource _zoomInCts;
		private CancellationTokenSource _zoomOutCts;
		/// <summary>
		/// Set by NextExecute or PrevExecute just before they cancel the spot token. The full-play
		/// loop reads it to choose the neighbour, then resets it to None.
		/// </summary>
		private SkipDirection _skipDirection = SkipDirection.None;
		/// <summary>
		/// Fit-to-player scale of the photo, computed by ReScaleImage. MaxZoomFactor never goes
		/// below its reciprocal.
		/// </summary>
		private Double _originalScale = 1;
		private readonly FTM.Shared.RelayCommand _playCommand;
		private readonly FTM.Shared.RelayCommand _pauseCommand;
		private readonly FTM.Shared.RelayCommand _stopCommand;
		private readonly FTM.Shared.RelayCommand<bool> _isEnabledCommand;
		private readonly FTM.Shared.RelayCommand<bool> _editModeCommand;
		private readonly FTM.Shared.RelayCommand _leftClickCommand;
		private readonly FTM.Shared.RelayCommand _doubleClickZoomCommand;
		private readonly FTM.Shared.RelayCommand _playPauseCommand;
		private readonly FTM.Shared.RelayCommand _nextCommand;
		private readonly FTM.Shared.RelayCommand _prevCommand;
		private readonly FTM.Shared.RelayCommand _nextStoryCommand;
		private readonly FTM.Shared.RelayCommand _prevStoryCommand;
		/// <summary>
		/// Gates that start set. Each long-running operation resets its gate and sets it again in
		/// finally. Callers await the gate, so display, playback and single-spot playback do not
		/// overlap.
		/// </summary>
		private readonly AwaitableManualResetEventSlim _displayAwaiter = new AwaitableManualResetEventSlim(true);
		private readonly AwaitableManualResetEventSlim _playAwaiter = new AwaitableManualResetEventSlim(true);
    private readonly AwaitableManualResetEventSlim _playSingleSpotAwaiter = new AwaitableManualResetEventSlim(true);

		/// <summary>
		/// Restartable delay used by LeftClickExecute. If the await throws, the click handler
		/// returns without hiding the buttons.
		/// </summary>
		private readonly FTM.Shared.Tasks.Delay _hideUnusedControlsDelay = new FTM.Shared.Tasks.Delay(HideUnusedControlsAfterDelay);

		#endregion

		#region Ctors

		/// <summary>
		/// Each command pairs an execute method with an optional can-execute predicate.
		/// UpdateCommands re-queries the six playback commands, and RefreshPrevStoryAndNextStory
		/// re-queries the two story commands.
		/// </summary>
		public AlphaMediaPlayerWpfVM()
		{
			ZoomAnimator = new ZoomAnimator();
			// Two separate caption models: SpotTextVM shows the caption while a full play zooms to
			// an item, and SpotTopTitleVM shows the title when an item is played by selection.
			SpotTextVM = new SpotTextVM(this);
			SpotTopTitleVM = new SpotTextVM(this);
			CreditsVM = new CreditsVM();
			SoundItems = new List<SoundItemVM>();
      SpotMediaPlayer = new AsyncMediaPlayer();
      BackgroundMediaPlayer = new AsyncMediaPlayer();
      PhotoOnlyTimeline = new TimelineVM();
			_playCommand = new FTM.Shared.RelayCommand(PlayExecute, CanPlayExecute);
			_pauseCommand = new FTM.Shared.RelayCommand(PauseExecute, CanPauseExecute);
			_stopCommand = new FTM.Shared.RelayCommand(StopExecute, CanStopExecute);
			_isEnabledCommand = new FTM.Shared.RelayCommand<bool>(EnableChangedExecute);
			_editModeCommand = new FTM.Shared.RelayCommand<bool>(EditModeExecute, CanEditModeExecute);
			_leftClickCommand = new FTM.Shared.RelayCommand(LeftClickExecute, CanLeftClickExecute);
			_doubleClickZoomCommand = new FTM.Shared.RelayCommand(DoubleClickZoomExecute, CanDoubleClickZoomExecute);
			_playPauseCommand = new FTM.Shared.RelayCommand(PlayPauseExecute);
			_prevCommand = new FTM.Shared.RelayCommand(PrevExecute, CanPrevExecute);
			_nextCommand = new FTM.Shared.RelayCommand(NextExecute, CanNextExecute);
			_prevStoryCommand = new FTM.Shared.RelayCommand(PrevStoryExecute, CanPrevStoryExecute);
			_nextStoryCommand = new FTM.Shared.RelayCommand(NextStoryExecute, CanNextStoryExecute);
		}

		#endregion

    #region Public Properties

    /// <summary>
    /// Several visibility getters combine their stored flag with Mode, so a mode change re-raises
    /// them.
    /// </summary>
    public AwPlayerMode Mode
    {
      get => Get<AwPlayerMode>();
      set
      {
        Set(value);
        RaisePropertyChanged(nameof(ShowAlbumButtons));
        RaisePropertyChanged(nameof(ShowSkipButtons));
        RaisePropertyChanged(nameof(HideSoundPoints));
      }
    }

    public IAsyncSoundPlayer SpotMediaPlayer
    {
      get => Get<IAsyncSoundPlayer>();
      private set => Set(value);
    }
    public IAsyncSoundPlayer BackgroundMediaPlayer
    {
      get => Get<IAsyncSoundPlayer>();
      private set => Set(value);
    }
    public TimelineVM PhotoOnlyTimeline
    {
      get => Get<TimelineVM>();
      set => Set(value);
    }
    public Double OriginalScale
    {
      get => _originalScale;
      set
      {
        if (Math.Abs(_originalScale - value) < Double.Epsilon)
        {
          return;
        }

        _originalScale = value;
        RaisePropertyChanged(nameof(OriginalScale));
      }
    }

    /// <summary>
    /// Upper bound for zooming. It is eight times the fit ratio, but never less than
    /// 1/OriginalScale, the factor at which the scaled photo reaches native pixel size. Example: an
    /// 800x600 player and a 4000x3000 photo give 8*0.2 = 1.6 against 1/0.2 = 5, so the result is 5.
    /// With no image or a zero pixel size it returns 1.
    /// </summary>
    public Double MaxZoomFactor
    {
      get
      {
        if (PhotoImage == null)
        {
          return 1;
        }

        if (Math.Abs(PhotoImage.PixelWidth) < Double.Epsilon || Math.Abs(PhotoImage.PixelHeight) < Double.Epsilon)
        {
          return 1;
        }

        Double factor = 8;
        var zoomFactor = Math.Max(factor * Math.Min(PlayerWidth / PhotoImage.PixelWidth, PlayerHeight / PhotoImage.PixelHeight), 1 / OriginalScale);

        return zoomFactor;
      }
    }

    public Boolean IsPlaying
    {
      get => Get<Boolean>();
      set => Set(value);
    }
    
    /// <summary>
    /// Reads as paused if the stored flag is set, if either player is paused, or if the photo-only
    /// timer is paused. Setting it to false therefore does not by itself clear a player's own
    /// pause.
    /// </summary>
    public new Boolean IsPaused
    {
      get => Get<Boolean>() || SpotMediaPlayer.IsPaused || BackgroundMediaPlayer.IsPaused || IsPhotoOnlyPaused;
      set => Set(value);
    }
    
    public Boolean IsEditMode
    {
      get => Get<Boolean>();
      set => Set(value);
    }
    
    public Boolean IsEditModeAvailable
    {
      get => Get<Boolean>();
      set => Set(value);
    }
    
    public Boolean IsFullPlay
    {
      get => Get<Boolean>();
      set => Set(value);
    }

    public Boolean ShowPlayerButtons
    {
      get => Get<Boolean>();
      set
      {
        Set(value);
        RaisePropertyChanged(nameof(ShowAlbumButtons));
      }
    }
    
    public Boolean ShowSkipButtons
    {
      // Forced to false in SingleSpot mode, whatever value was set.
      get => Get<Boolean>() && Mode != AwPlayerMode.SingleSpot;
      set => Set(value);
    }
    
    public Boolean ShowAlbumButtons
    {
      // True only when the flag is set, the player buttons show, and the mode is none of None,
      // PreviewStory or SingleSpot.
      get => Get<Boolean>() && Mode != AwPlayerMode.None && Mode != AwPlayerMode.PreviewStory && Mode != AwPlayerMode.SingleSpot && ShowPlayerButtons;
      set => Set(value);
    }

    public ZoomAnimator ZoomAnimator
    {
      get => Get<ZoomAnimator>();
      set => Set(value);
    }
    public SpotTextVM SpotTextVM
    {
      get => Get<SpotTextVM>();
      set => Set(value);
    }
    public SpotTextVM SpotTopTitleVM
    {
      get => Get<SpotTextVM>();
      set => Set(value);
    }
    public CreditsVM CreditsVM
    {
      get => Get<CreditsVM>();
      set => Set(value);
    }

    /// <summary>
    /// A real change rescales the photo and repositions every item for the new player size.
    /// </summary>
    public Double PlayerWidth
    {
      get => _playerWidth;
      set
      {
        if (Math.Abs(_playerWidth - value) < Double.Epsilon)
        {
          return;
        }

        _playerWidth = value;
        RaisePropertyChanged(nameof(PlayerWidth));
        ReScaleImage();
      }
    }
    public Double PlayerHeight
    {
      get => _playerHeight; 
      set
      {
        if (Math.Abs(_playerHeight - value) < Double.Epsilon)
        {
          return;
        }

        _playerHeight = value;
        RaisePropertyChanged(nameof(PlayerHeight));
        ReScaleImage();
      }
    }

    public Double ScaledImageWidth
    {
      get => _scaledImageWidth; 
      set
      {
        if (Math.Abs(_scaledImageWidth - value) < Double.Epsilon)
        {
          return;
        }

        _scaledImageWidth = value;
        RaisePropertyChanged(nameof(ScaledImageWidth));
      }
    }
    public Double ScaledImageHeight
    {
      get => _scaledImageHeight; 
      set
      {
        if (Math.Abs(_scaledImageHeight - value) < Double.Epsilon)
        {
          return;
        }

        _scaledImageHeight = value;
        RaisePropertyChanged(nameof(ScaledImageHeight));
      }
    }

    public Boolean HideSoundPoints
    {
      // Forced to true in slideshow, single-spot and preview modes. CanPlayExecute blocks playing
      // while the points are hidden in any other mode, unless a full play is on.
      get => Get<Boolean>() || Mode == AwPlayerMode.AlbumSlideShow || Mode == AwPlayerMode.SingleSpot || Mode == AwPlayerMode.PreviewStory;
      set => Set(value);
    }
    
    public Boolean HasSound
    {
      get => Get<Boolean>();
      set => Set(value);
    }

    public Boolean CanBeMoved
    {
      get => Get<Boolean>();
      set => Set(value);
    }

    public Boolean IsPhotoOnlyPaused
    {
      get => Get<Boolean>();
      set => Set(value);
    }

		public Point SpotPoint
		{
			get => Get<Point>();
			set => Set(value);
		}

		public Double SpotPointRadius
		{
			get => _spotPointRadius; 
			set
			{
				if (Math.Abs(_spotPointRadius - value) < Double.Epsilon)
				{
					return;
				}

				_spotPointRadius = value;
				RaisePropertyChanged(nameof(SpotPointRadius));
			}
		}

		public SpotDimmingType SpotDimmingType
		{
			get => Get<SpotDimmingType>();
			set => Set(value);
		}

		/// <summary>
		/// A null value is ignored and the current story is kept. Any non-null assignment, even the
		/// same object, runs Refresh, which stops playback and reloads the photo and the items.
		/// </summary>
		public IAlbumWalkTapFile AlbumWalkTapFile 
		{
			get => Get<IAlbumWalkTapFile>();
			set
      {
        if (value == null)
        {
          return;
				}

        Set(value);
				
				Refresh();
      }
		}

		#endregion

    #region Private Methods

    /// <summary>
    /// Fire-and-forget entry point. Reset runs first, which cancels the current stop token. The
    /// method then waits for the running play and the previous display to finish before it claims
    /// the display gate.
    /// </summary>
    public async void DisplayStory(IAlbumWalkTapFile storyTapFile, AwPlayerMode mode = AwPlayerMode.SingleStory)
		{
			try
			{
				Reset();

				await _playAwaiter;
				await _displayAwaiter;

				_displayAwaiter.Reset();

				Mode = mode;

				AlbumWalkTapFile = storyTapFile;

				ShowPlayerButtons = true;
				ShowSkipButtons = true;
				// Album buttons need both an album and at least one story in its lazy list.
				ShowAlbumButtons = AlbumWalkTapFile?.Album != null && AlbumWalkTapFile?.AlbumStoriesLazy?.Count > 0;

				if (storyTapFile == null)
				{
					return;
				}

				// AlbumStory and SingleSpot modes only display the story. Preview stories play
				// only when flagged AutoPlay, a slideshow pauses 1 s first, and other modes play
				// at once, all only if CanPlayExecute allows it.
				if (Mode == AwPlayerMode.None || Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.SingleSpot ||
				    !CanPlayExecute())
				{
					return;
				}
				
				if (Mode == AwPlayerMode.PreviewStory)
				{
					if(!storyTapFile.AutoPlay)
						return;
				}
				else if (Mode == AwPlayerMode.AlbumSlideShow)
				{
					await Task.Delay(1000);
				}

				PlayExecute();
				// AutoPlay acts once: it is cleared after the first automatic start.
				storyTapFile.AutoPlay = false;
			}
			catch
			{
				// ignored
			}
			finally
			{
				_displayAwaiter.Set();
			}
		}

		/// <summary>
		/// Plays, in order, every item tagged with personId over the background track, unless a
		/// full play is already running. The finally zooms back to the whole image, stops
		/// everything and returns the player to SingleStory mode.
		/// </summary>
		public async void DisplayPerson(IAlbumWalkTapFile tapFile, Int64 personId)
		{
			try
			{
				Reset();

				await _playAwaiter;
				await _displayAwaiter;
        
				_displayAwaiter.Reset();

        Mode = AwPlayerMode.SingleSpot;
				AlbumWalkTapFile = tapFile;

				ShowPlayerButtons = true;
				ShowAlbumButtons = false;

        if (!IsFullPlay)
        {
          // The stop source is reused unless it was cancelled. A cancelled source is disposed and
          // replaced, so the new sequence gets a live token.
          _stopCts ??= new CancellationTokenSource();

          if (_stopCts.IsCancellationRequested)
          {
            _stopCts.Dispose();
            _stopCts = new CancellationTokenSource();
          }

          var stopToken = _stopCts.Token;

          // Not awaited: the background track runs alongside the item sequence and stops with the
          // same token.
          PlayBackgroundSound(stopToken);

          var personSpots = SoundItems.Where(b => b.PersonId == personId);

          foreach (var personSpot in personSpots)
          {
            // The sequence ends at the first item that is already playing; that item is not
            // restarted.
            if (personSpot.IsPlaying)
            {
              break;
            }

		        IsPlaying = true;
            ShowSkipButtons = false;
            UpdateCommands();
            await DoZoomIn(personSpot, stopToken);
            await PerformSoundSpot(personSpot, stopToken);
            await DoZoomOut(personSpot, stopToken);
          }
        }
			}
			catch
			{
				// ignored
			}
			finally
			{
				var rect = new Rect(0, 0, ScaledImageWidth, ScaledImageHeight);
				// A quick 100 ms zoom to the full scaled image before the animator is reset.
				await ZoomingToRectAsync(rect, 100);

				if (ZoomAnimator.State != ZoomAnimatorState.Reset)
				{
					ZoomAnimator.Reset();
				}

        SpotDimmingType = SpotDimmingType.None;
				IsPlaying = false;
				Mode = AwPlayerMode.SingleStory;
				ShowSkipButtons = true;
				HideSoundPoints = false;
				CanBeMoved = false;
				StopExecute();
				ShowPlayerButtons = true;
				UpdateCommands();
				_displayAwaiter.Set();
			}
		}

		private Boolean CanPlayExecute()
		{
			// Play is allowed when nothing runs, or when something runs but is paused. The points
			// must also be visible, unless the mode is slideshow or preview or a full play is on.
			// Example: during an unpaused full play the first term is false. Once PauseExecute
			// sets IsPaused, it becomes true again, which enables resume.
			return !(((IsPlaying || IsFullPlay || (FullPlaySoundItems.Any(b => b.IsPlaying) || BackgroundMediaPlayer.IsPlaying)) &&
			          !SpotMediaPlayer.IsPaused &&
			          !BackgroundMediaPlayer.IsPaused &&
			          !IsPaused &&
			          !IsPhotoOnlyPaused)) &&
			       (!HideSoundPoints || Mode == AwPlayerMode.AlbumSlideShow || Mode == AwPlayerMode.PreviewStory || IsFullPlay);
		}

		/// <summary>
		/// Starts playback and also counts as a click, so the buttons show and then hide after the
		/// delay once full play is on.
		/// </summary>
		private void PlayExecute()
		{
			Play();
			LeftClickExecute();
		}

		/// <summary>
		/// Callers do not await this method. It resets _playAwaiter for its whole run and sets it
		/// again in the outer finally, which runs before the album-advance code at the end.
		/// </summary>
		private async void Play()
		{
			_playAwaiter.Reset();
			
			try
			{
				if (_stopCts == null || _stopCts.IsCancellationRequested)
				{
					_stopCts = new CancellationTokenSource();
				}

				var stopToken = _stopCts.Token;
				IsPlaying = true;

				// An existing full play means a resume: the pause flags are cleared, any paused
				// player and the zoom animation resume, and the method returns without starting a
				// new pass.
				if (IsFullPlay)
				{
					if (IsPaused)
					{
						IsPaused = false;
					}

					if (IsPhotoOnlyPaused)
					{
						IsPhotoOnlyPaused = false;
					}

					if (SpotMediaPlayer.IsPaused)
					{
						SpotMediaPlayer.Play(stopToken);
					}

					if (BackgroundMediaPlayer.IsPaused)
					{
						BackgroundMediaPlayer.Play(stopToken);
					}
					
					ZoomAnimator.Resume();

					UpdateCommands();
					return;
				}
				
				// Photo-only path: a 6 s timed pass, then credits unless a slideshow can move on,
				// then an album advance or loop.
				if (!HasSound)
				{
					try
					{
						IsFullPlay = true;
						UpdateCommands();
						await GetPhotoOnlyPlaybackTask(PhotoOnlyPlaybackDuration, stopToken);
					}
					finally
					{
						// Credits are skipped after a stop. They are also skipped in slideshow
						// mode when another story follows, so the slideshow moves straight on.
						if (!stopToken.IsCancellationRequested)
						{
							if (Mode != AwPlayerMode.AlbumSlideShow || !CanNextStoryExecute())
							{
								await CreditsVM.ShowCredits(CreditsDuration, stopToken);
								ShowPlayerButtons = true;
							}
						}

						IsFullPlay = false;
						HideSoundPoints = false;
						CanBeMoved = false;
						CurrentSoundItem = null;
						IsPlaying = false;
						UpdateCommands();
					}

					// A stopped play does not advance the album.
					if (stopToken.IsCancellationRequested)
					{
						return;
					}

					if (Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
					{
						if (CanNextStoryExecute())
						{
							NextStory();
							return;
						}
					}

					// With looping on, the album restarts from its first lazy entry. Assigning
					// that entry runs Refresh before play is tried again.
					if (AlbumWalkTapFile?.AlbumStoriesLazy?.Count > 0 && AlbumWalkTapFile?.Album?.LoopOption == true)
					{
						if (Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
						{
							AlbumWalkTapFile = await AlbumWalkTapFile.AlbumStoriesLazy[0];
							if (CanPlayExecute())
							{
								Play();
							}
						}
					}
					return;
				}


        // Background-only path, used when every item is skipped or there are none. A paused
        // background track is simply resumed.
        if (!FullPlaySoundItems.Any())
        {
          if (BackgroundMediaPlayer.IsPaused)
          {
            BackgroundMediaPlayer.Play(stopToken);
            UpdateCommands();
            return;
          }

          try
          {
            IsFullPlay = true;

            await PlayBackgroundSound(stopToken);
          }
          finally
          {
            if (!stopToken.IsCancellationRequested)
            {
              if (Mode != AwPlayerMode.AlbumSlideShow || !CanNextStoryExecute())
              {
                await CreditsVM.ShowCredits(CreditsDuration, stopToken);
                ShowPlayerButtons = true;
              }
            }
            
            IsFullPlay = false;
            HideSoundPoints = false;
            CanBeMoved = false;
            CurrentSoundItem = null;
            IsPlaying = false;
            UpdateCommands();
          }

          if (stopToken.IsCancellationRequested)
          {
            return;
          }

					if (Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
					{
						if (CanNextStoryExecute())
						{
							NextStory();
							return;
						}
					}

					if (AlbumWalkTapFile?.AlbumStoriesLazy?.Count > 0 && AlbumWalkTapFile?.Album?.LoopOption == true)
					{
						if(Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
						{
							AlbumWalkTapFile = await AlbumWalkTapFile.AlbumStoriesLazy[0];
							if (CanPlayExecute())
							{
								Play();
							}
						}
					}

          return;
        }

        try
        {
          if (stopToken.IsCancellationRequested)
          {
            return;
          }
      
          CanBeMoved = false;
          IsFullPlay = true;
          UpdateCommands();

          // Started without awaiting, so the background music plays under all items.
          if (!BackgroundMediaPlayer.IsPlaying)
          {
            PlayBackgroundSound(stopToken);
          }

					// If a manual zoom is still active, the view first returns to the whole image.
					if (ZoomAnimator.ZoomFactor > 1)
					{
						if (stopToken.IsCancellationRequested)
						{
							return;
						}
					
						var fullRect = new Rect(0, 0, ScaledImageWidth, ScaledImageHeight);
						await ZoomingToRectAsync(fullRect, ZoomOutAnimationDuration, stopToken);
					}

					HideSoundPoints = true;
					UpdateCommands();

					// This flag is false here if a stop ran during the awaits above, which skips
					// the item loop.
					if (IsFullPlay)
					{
						CurrentSoundItem = FullPlaySoundItems.FirstOrDefault();
						
						// Walks FullPlaySoundItems through NextSoundItem until it returns null
						// past the last item. Each item gets its own linked cancellation source,
						// so Next and Prev can cancel just that item.
						while (CurrentSoundItem != null)
						{
							try
							{
								if (stopToken.IsCancellationRequested)
								{
									return;
								}

								// Only the first item waits for the intro delay.
								if (CurrentSoundItem == FullPlaySoundItems.FirstOrDefault())
								{
									await Task.Delay(IntroOrSpotSoundPlayDelay, stopToken);
								}

								using (_spotStopCts = CancellationTokenSource.CreateLinkedTokenSource(stopToken))
								{
									var spotStopToken = _spotStopCts.Token;

									// Intro items play without zooming to a spot.
									if (!CurrentSoundItem.IsIntro)
									{
										await DoZoomIn(CurrentSoundItem, spotStopToken);
									}

									UpdateCommands();

									// If the user paused during the zoom, the spot player is
									// paused too, and the loop waits for it to resume before
									// playing.
									if (IsPaused && !spotStopToken.IsCancellationRequested)
									{
										if (!SpotMediaPlayer.IsPaused)
										{
											SpotMediaPlayer.Pause(spotStopToken);
										}

										await SpotMediaPlayer.PauseAwaiter;
									}

									await PerformSoundSpot(CurrentSoundItem, spotStopToken);

									// A normal finish moves on to the next item. A cancelled spot
									// token means either a skip or a stop.
									if (!spotStopToken.IsCancellationRequested)
									{
										CurrentSoundItem = NextSoundItem;
									}
									else
									{
										// Next and Prev move to the neighbour, clear the direction
										// and zoom out toward the new item. None, from a stop or a
										// cancelled zoom, only zooms out. After a full stop the
										// outer token is cancelled, so DoZoomOut returns at once
										// and the check below exits.
										switch (_skipDirection)
										{
											case SkipDirection.Next:
												CurrentSoundItem = NextSoundItem;
												_skipDirection = SkipDirection.None;
												await DoZoomOut(CurrentSoundItem, stopToken);
												break;
											case SkipDirection.Previous:
												CurrentSoundItem = PrevSoundItem;
												_skipDirection = SkipDirection.None;
												await DoZoomOut(CurrentSoundItem, stopToken);
												break;
											case SkipDirection.None:
												await DoZoomOut(CurrentSoundItem, stopToken);
												break;
											default:
												throw new ArgumentOutOfRangeException();
										}
									}
								}

								// Cleared so the skip commands report nothing to skip between
								// items.
								_spotStopCts = null;

								if (stopToken.IsCancellationRequested)
								{
									return;
								}
							}
							catch (OperationCanceledException)
							{
								await SpotTextVM.SetShowTextForATime(false, -1, stopToken);

                SpotDimmingType = SpotDimmingType.None;

								CurrentSoundItem.IsDimming = false;
								CurrentSoundItem.SoundItemZoomState = SoundItemZoomState.UnZoomed;
							}
						}
					}

					if (stopToken.IsCancellationRequested)
					{
						return;
					}

					// Fades the background to silence over 1 s and waits for the fade before the
					// finally stops the track.
					BackgroundMediaPlayer.FadeVolume(BackgroundMediaPlayer.Volume, 0, BackgroundSoundFadeOutDuration);
    
					await Task.Delay(BackgroundSoundFadeOutDuration);
				}
				catch (Exception)
				{
					// ignored
				}
				finally
				{
					// Cleanup for the item path: the zoom is reset and credits are shown unless
					// the play was stopped or a slideshow continues. The background track is then
					// stopped and its volume restored to VolumeCurrent after the fade.
					if (ZoomAnimator.State != ZoomAnimatorState.Reset)
					{
						ZoomAnimator.Reset();
					}

					if (!stopToken.IsCancellationRequested)
					{
						if (Mode != AwPlayerMode.AlbumSlideShow || !CanNextStoryExecute())
						{
							await CreditsVM.ShowCredits(CreditsDuration, stopToken);
							ShowPlayerButtons = true;
						}
					}

					IsFullPlay = false;
					HideSoundPoints = false;
					BackgroundMediaPlayer.Stop();
					BackgroundMediaPlayer.Volume = VolumeCurrent;
					CanBeMoved = false;
					CurrentSoundItem = null;
					IsPlaying = false;
					UpdateCommands();
				}
			}
			finally
			{
				// Set before the album-advance code below, because NextStory and the loop restart
				// both await this gate.
				_playAwaiter.Set();
			}

			// Reached only when the item loop finishes or an exception is swallowed; a return
			// inside the try exits the method. Album modes then advance to the next story or, with
			// looping on, restart at the first one.
			if (Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
			{
				if (CanNextStoryExecute())
				{
					NextStory();
					return;
				}
			}

			if (AlbumWalkTapFile.AlbumStoriesLazy?.Count > 0 && AlbumWalkTapFile?.Album?.LoopOption == true)
			{
				if(Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
				{
					AlbumWalkTapFile = await AlbumWalkTapFile.AlbumStoriesLazy[0];
					await _playAwaiter;
					if (CanPlayExecute())
					{
						Play();
					}
				}
			}
		}

		/// <summary>
		/// Dims every item except the target, places and shows its caption, then animates to the
		/// item's rect. The item is marked Zoomed only if the animation runs to completion.
		/// Cancellation is swallowed, so callers check their own token afterwards.
		/// </summary>
		private async Task DoZoomIn(SoundItemVM toSoundItem, CancellationToken stopToken)
		{
			using (_zoomInCts = CancellationTokenSource.CreateLinkedTokenSource(stopToken))
			{
				var zoomInToken = _zoomInCts.Token;

				// For a null item it returns before any state changes, and the linked source is
				// still disposed.
				if (toSoundItem == null)
				{
					return;
				}

				try
				{
					zoomInToken.ThrowIfCancellationRequested();

					// Chooses the dimming style by position: SingleSpot when only one non-intro
					// item exists, otherwise first, last or middle from IsFirstSpot and
					// IsLastSpot. Those two properties compare CurrentSoundItem, not toSoundItem.
					SpotDimmingType = FullPlaySoundItems.Count(b => !b.IsIntro) == 1 ? SpotDimmingType.SingleSpot : IsFirstSpot ? SpotDimmingType.FirstSpot : IsLastSpot ? SpotDimmingType.LastSpot : SpotDimmingType.MiddleSpot;

					foreach (var soundItem in FullPlaySoundItems)
					{
						soundItem.SoundItemZoomState = soundItem == toSoundItem
							? SoundItemZoomState.ZoomingToFullScreen
							: SoundItemZoomState.UnZooming;
						soundItem.IsDimming = soundItem == toSoundItem;
					}

					// SpotPoint is the circle's centre, because X and Y hold the circle's top-left
					// corner.
					SpotPoint = new Point(toSoundItem.X + toSoundItem.Radius, toSoundItem.Y + toSoundItem.Radius);
					SpotPointRadius = toSoundItem.Radius;

					SpotTextVM.SetText(toSoundItem);
					var titlePostion = CalculateTitlePosition(toSoundItem, SpotTextVM.TextWidth,
							SpotTextVM.TextHeight);
					SpotTextVM.SetPosition(titlePostion);

          SpotDimmingType = FullPlaySoundItems.Count(b => !b.IsIntro) == 1 ? SpotDimmingType.SingleSpot : IsFirstSpot ? SpotDimmingType.FirstSpot : IsLastSpot ? SpotDimmingType.LastSpot : SpotDimmingType.MiddleSpot;

					var spotRect = CalculateSpotRect(toSoundItem);
					// The first item gets the longer 1.5 s zoom-in.
					var zoomInDuration = toSoundItem == FullPlaySoundItems.FirstOrDefault()
						? FirstZoomInAnimationDuration
						: ZoomInAnimationDuration;
  
					// The continuation runs on the thread-pool scheduler, so the Zoomed state is
					// set off the UI thread. A cancelled or faulted zoom cancels the continuation,
					// and Task.WhenAll then throws.
					var zoomInTask = ZoomingToRectAsync(spotRect, zoomInDuration, zoomInToken)
							.ContinueWith(task =>
              {
                if (task.IsFaulted)
                {
                  throw task.Exception;
                }

                if (task.IsCanceled)
                {
                  throw new TaskCanceledException();
                }

                toSoundItem.SoundItemZoomState = SoundItemZoomState.Zoomed;
              }, zoomInToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);

					// Clips longer than 7 s show the caption for 7 s. Shorter clips, and items
					// with no MPEG4 info, pass -1.
					var showTextTask = toSoundItem.MPEG4Info?.Duration.TotalMilliseconds > MaxSpotTextShowDuration
						? SpotTextVM.SetShowTextForATime(true, MaxSpotTextShowDuration, zoomInToken)
						: SpotTextVM.SetShowTextForATime(true, -1, zoomInToken);

					await Task.WhenAll(zoomInTask, showTextTask);
				}
				catch (OperationCanceledException)
				{
					// ignored - TaskCanceledException
				}
			}

			_zoomInCts = null;
		}

		/// <summary>
		/// Clears dimming, starts hiding the caption and animates to a rect that spans the current
		/// item and toSoundItem, or the whole image if either is null. The current item becomes
		/// UnZoomed only when the animation completes.
		/// </summary>
		private async Task DoZoomOut(SoundItemVM toSoundItem, CancellationToken stopToken)
		{
			using (_zoomOutCts = CancellationTokenSource.CreateLinkedTokenSource(stopToken))
			{
				var currentSoundItem = CurrentSoundItem;
				var zoomOutToken = _zoomOutCts.Token;

				try
				{
					zoomOutToken.ThrowIfCancellationRequested();

          SpotDimmingType = SpotDimmingType.None;
					
					foreach (var soundItem in FullPlaySoundItems)
					{
						soundItem.SoundItemZoomState = soundItem == currentSoundItem
							? SoundItemZoomState.ZoomingFromFullScreen
							: SoundItemZoomState.UnZooming;
						soundItem.IsDimming = false;
					}

					var showOrHideTextTask = SpotTextVM.SetShowTextForATime(false, -1, zoomOutToken);
					
					zoomOutToken.ThrowIfCancellationRequested();

					// In the skip path the caller has already moved CurrentSoundItem, so both
					// arguments are the same item, and the rect is that item's spot enlarged by
					// 20%.
					var rect = toSoundItem != null && currentSoundItem != null
						? CalculateSpotsRect(toSoundItem, currentSoundItem)
						: new Rect(0, 0, ScaledImageWidth, ScaledImageHeight);

					var zoomOutTask = ZoomingToRectAsync(rect, ZoomOutAnimationDuration, zoomOutToken)
						.ContinueWith(task =>
            {
              if (task.IsFaulted)
              {
                throw task.Exception;
              }

              if (task.IsCanceled)
              {
                throw new TaskCanceledException();
              }

              if (currentSoundItem != null)
              {
                currentSoundItem.SoundItemZoomState = SoundItemZoomState.UnZoomed;
              }
            }, zoomOutToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);

					await Task.WhenAll(zoomOutTask, showOrHideTextTask);
				}
				catch (OperationCanceledException)
				{
					// ignored - TaskCanceledException
				}
			}

			_zoomOutCts = null;
		}

    /// <summary>
    /// Plays one item's audio. For non-intro items it then zooms out toward the next item, or to
    /// the full image after the last. Items not in SoundItems are ignored. Pauses are honoured by
    /// awaiting the player's PauseAwaiter between steps.
    /// </summary>
    private async Task PerformSoundSpot(SoundItemVM soundItem, CancellationToken token)
    {
      if 
      (
        soundItem == null || 
        SoundItems == null || 
        SoundItems.Count <= 0 || 
        !SoundItems.Contains(soundItem)
      )
      {
        return;
      }
      
      try
      {
        token.ThrowIfCancellationRequested();

        SpotMediaPlayer.Timeline.Reset();

        if (SpotMediaPlayer.IsPaused)
        {
          await SpotMediaPlayer.PauseAwaiter;
        }

        token.ThrowIfCancellationRequested();
        
        if (SpotMediaPlayer.IsPaused)
        {
          await SpotMediaPlayer.PauseAwaiter;
        }

        token.ThrowIfCancellationRequested();

        var playSoundItemTask = PlaySoundItem(soundItem, token);

        await playSoundItemTask; 

        if (SpotMediaPlayer.IsPaused)
        {
          await SpotMediaPlayer.PauseAwaiter;
        }

        token.ThrowIfCancellationRequested();

        if (!soundItem.IsIntro)
        {
          soundItem.SoundItemZoomState = SoundItemZoomState.UnZooming;
          SpotTextVM.SetShowTextForATime(false, -1, token);
          soundItem.IsDimming = false;

          SpotDimmingType = SpotDimmingType.None;

          // After the last item the zoom-out uses the longer 1.5 s duration.
          var zoomOutDuration = soundItem == FullPlaySoundItems.LastOrDefault()
            ? LastZoomInAnimationDuration
            : ZoomOutAnimationDuration;

          token.ThrowIfCancellationRequested();
          // NextSoundItem is worked out from CurrentSoundItem, not from soundItem.
          var rect = NextSoundItem != null ? CalculateSpotsRect(soundItem, NextSoundItem) : new Rect(0, 0, ScaledImageWidth, ScaledImageHeight);
          await ZoomingToRectAsync(rect, zoomOutDuration, token);

          token.ThrowIfCancellationRequested();
          soundItem.SoundItemZoomState = SoundItemZoomState.UnZoomed;
        }
      }
      catch (OperationCanceledException)
      {
        // ignored
        if (!IsPaused)
        {
          // A cancellation while not paused halts the animation where it is. While paused, the
          // animator is left paused.
          ZoomAnimator.Stop();
        }
      }
      catch (Exception e)
      {
        // ignored
      }
    }

		private Boolean CanPauseExecute()
		{
			// Pausing needs a full play or a playing background track, nothing already paused, and
			// a mode other than SingleSpot. The spot player's pause only counts when items exist.
			return (IsFullPlay || BackgroundMediaPlayer.IsPlaying) && 
			       (!SoundItems.Any() || !SpotMediaPlayer.IsPaused) && 
			       !BackgroundMediaPlayer.IsPaused &&
			       !IsPhotoOnlyPaused &&
			       !IsPaused &&
             Mode != AwPlayerMode.SingleSpot;
		}

		/// <summary>
		/// Pauses both players, the photo-only timer and the zoom animation together. The full-play
		/// branch of Play undoes each of these.
		/// </summary>
		private void PauseExecute()
		{
			var token = _stopCts.Token;
      
			IsPaused = true;
			IsPhotoOnlyPaused = true;

			SpotMediaPlayer.Pause(token);
			BackgroundMediaPlayer.Pause(token);
			
			ZoomAnimator.Pause();
			CanBeMoved = false;

			UpdateCommands();
		}

    /// <summary>
    /// Runs on the thread pool and polls every 100 ms. The stopwatch stops while IsPhotoOnlyPaused
    /// is set, so paused time does not count. Example: a 6000 ms pass with a 2 s pause ends about 8
    /// s after it starts. Exceptions inside the loop end the task quietly, and the awaiting caller
    /// checks the token itself.
    /// </summary>
    private Task GetPhotoOnlyPlaybackTask(Int64 durationInMilliseconds, CancellationToken cancelToken)
    {
      return Task.Run(async () =>
      {
        try
        {
          PhotoOnlyTimeline.Reset();
          PhotoOnlyTimeline.Duration = TimeSpan.FromMilliseconds(durationInMilliseconds);

          var sw = Stopwatch.StartNew();
          while (sw.ElapsedMilliseconds < durationInMilliseconds)
          {
            await Task.Delay(100, cancelToken);
            
            // Position reports elapsed play time, so the timeline freezes while paused.
            PhotoOnlyTimeline.Position = sw.Elapsed;

            if (IsPhotoOnlyPaused && sw.IsRunning)
            {
              sw.Stop();
            }
            else if (!IsPhotoOnlyPaused && !sw.IsRunning)
            {
              sw.Start();
            }

            cancelToken.ThrowIfCancellationRequested();
          }
        }
        catch (OperationCanceledException e)
        {
          // ignored
        }
        catch (Exception e)
        {
          // ignored
        }
      }, cancelToken);
    }

    /// <summary>
    /// Toggles play and pause: play or resume wins when allowed, otherwise pause runs if allowed,
    /// and if neither applies nothing happens.
    /// </summary>
    private void PlayPauseExecute()
		{
			if (CanPlayExecute())
			{
				PlayExecute();
			}
			else if (CanPauseExecute())
			{
				PauseExecute();
			}
		}

		private Boolean CanStopExecute()
		{
      // Stop is offered while anything plays or is paused.
      return IsPlaying || IsFullPlay || SoundItems.Any(b => b.IsPlaying) || BackgroundMediaPlayer.IsPlaying ||
             BackgroundMediaPlayer.IsPaused || IsPhotoOnlyPaused || IsPaused;
		}

		/// <summary>
		/// Stops and closes both players and clears playing, dimming and zoom state on each item.
		/// It then cancels _stopCts, which also ends every linked item and zoom token, and resets
		/// the animator. The finally clears the pause and full-play flags even if a step throws.
		/// </summary>
		private void StopExecute()
		{
			try
			{
        ZoomAnimator.Stop();
        SpotMediaPlayer.Stop();
        SpotMediaPlayer.Close();
        
        BackgroundMediaPlayer.Stop();
        BackgroundMediaPlayer.Close();

        foreach (var soundItem in SoundItems)
				{
					soundItem.IsPlaying = false;
					soundItem.IsDimming = false;
					soundItem.SoundItemZoomState = SoundItemZoomState.UnZoomed;
				}

				_stopCts?.Cancel();

				ZoomAnimator.Reset();
			}
			catch (Exception e)
			{
				// ignored
			}
			finally
			{
				IsPaused = false;
				IsPhotoOnlyPaused = false;
				IsFullPlay = false;
				SpotTextVM.SetShowTextForATime(false, -1, default(CancellationToken));

				SpotDimmingType = SpotDimmingType.None;

				UpdateCommands();
			}
		}

		/// <summary>
		/// With no item in progress nothing happens. During a zoom-out between items, and when not
		/// paused, it only cuts that animation short. Otherwise it records the direction, cancels
		/// the item token and stops the spot player.
		/// </summary>
		private void NextExecute()
		{
			try
			{
				if (_spotStopCts == null)
				{
					return;
				}

				if (IsFullPlay && CurrentSoundItem.SoundItemZoomState == SoundItemZoomState.UnZooming && !IsPaused)
				{
					_zoomOutCts?.Cancel();
					return;
				}

				_skipDirection = SkipDirection.Next;

				_spotStopCts?.Cancel();
        SpotMediaPlayer.Stop();
        SpotMediaPlayer.Close();
			}
			finally
			{
				UpdateCommands();
			}
		}

		/// <summary>
		/// Example: with 4 items and the current one at index 2, Next is allowed (2 &lt; 3). At
		/// index 3, or when the current item is not in the list (-1), it is not.
		/// </summary>
		private Boolean CanNextExecute()
		{
			if (_spotStopCts == null)
			{
				return false;
			}

			var soundItem = CurrentSoundItem;
			var soundItems = FullPlaySoundItems;

			if (soundItems.Count <= 0)
			{
				return false;
			}

			var index = soundItems.IndexOf(soundItem);
			return index >= 0 && index < soundItems.Count - 1;
		}

		private void PrevExecute()
		{
			try
			{
				if (_spotStopCts == null)
				{
					return;
				}

				// Unlike Next, this shortcut also applies while paused.
				if (IsFullPlay && CurrentSoundItem.SoundItemZoomState == SoundItemZoomState.UnZooming)
				{
					_zoomOutCts?.Cancel();
					return;
				}

				_skipDirection = SkipDirection.Previous;

				_spotStopCts?.Cancel();
        SpotMediaPlayer.Stop();
        SpotMediaPlayer.Close();
			}
			finally
			{
				UpdateCommands();
			}
		}

		private Boolean CanPrevExecute()
		{
			if (_spotStopCts == null)
			{
				return false;
			}

			var soundItem = CurrentSoundItem;
			var soundItems = FullPlaySoundItems;

			if (soundItems.Count <= 0)
			{
				return false;
			}

			var index = soundItems.IndexOf(soundItem);
			// True for any current item after the first.
			return index > 0 && index < soundItems.Count;
		}

		private void NextStoryExecute()
		{
			LeftClickExecute();
			NextStory();
		}

		/// <summary>
		/// Loads the next lazy story; assigning it runs Refresh. It then waits for any running play
		/// to finish and auto-plays only in album modes. It relies on the next index existing,
		/// which CanNextStoryExecute checks.
		/// </summary>
		private async void NextStory()
		{
			var nextIndex = AlbumWalkTapFile.IndexInAlbum + 1;
			AlbumWalkTapFile = await AlbumWalkTapFile.AlbumStoriesLazy[nextIndex];
			await _playAwaiter;
			if (Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
			{
				if (CanPlayExecute())
				{
					Play();
				}
			}
		}

		private Boolean CanNextStoryExecute()
		{
			if (AlbumWalkTapFile?.AlbumStoriesLazy == null ||
			    Mode == AwPlayerMode.None ||
			    Mode == AwPlayerMode.SingleSpot || 
				  Mode == AwPlayerMode.PreviewStory)
			{
				return false;
			}

			// Example: IndexInAlbum 2 in a list of 3 gives 3 < 3, which is false, so there is no
			// next story.
			return AlbumWalkTapFile.IndexInAlbum + 1 < AlbumWalkTapFile?.AlbumStoriesLazy?.Count;
		}

		private void PrevStoryExecute()
		{
			LeftClickExecute();
			PrevStory();
		}

		/// <summary>
		/// Mirror of NextStory for the previous index, which CanPrevStoryExecute checks is not
		/// negative.
		/// </summary>
		private async void PrevStory()
		{
			var nextIndex = AlbumWalkTapFile.IndexInAlbum - 1;
			AlbumWalkTapFile = await AlbumWalkTapFile.AlbumStoriesLazy[nextIndex];
			await _playAwaiter;
			if (Mode == AwPlayerMode.AlbumStory || Mode == AwPlayerMode.AlbumSlideShow)
			{
				if (CanPlayExecute())
				{
					Play();
				}
			}
		}

		private Boolean CanPrevStoryExecute()
		{
			if (AlbumWalkTapFile?.AlbumStoriesLazy == null ||
          Mode == AwPlayerMode.None ||
          Mode == AwPlayerMode.SingleSpot || 
          Mode == AwPlayerMode.PreviewStory)
      {
				return false;
			}

			return AlbumWalkTapFile.IndexInAlbum - 1 >= 0;
		}

		/// <summary>
		/// Disabling the player stops everything and shows the buttons; enabling it changes
		/// nothing.
		/// </summary>
		private void EnableChangedExecute(Boolean isEnabled)
		{
			if (!isEnabled)
			{
				StopExecute();
        ShowPlayerButtons = true;
      }
		}

		private Boolean CanEditModeExecute(Boolean isEnabled)
		{
			var soundItems = SoundItems;

			return soundItems != null && soundItems.Any();
		}

		/// <summary>
		/// Clears every selection. On entering edit mode it selects the first item that is not
		/// full-screen.
		/// </summary>
		private void EditModeExecute(Boolean isEnabled)
		{
			IsEditMode = isEnabled;

			if (!SoundItems.Any())
			{
				return;
			}

			foreach (var soundItem in SoundItems)
			{
				soundItem.IsSelected = false;
			}

			if (!IsEditMode)
			{
				return;
			}

			var notAnIntroSoundItem = SoundItems.FirstOrDefault(b => !b.IsFullScreen);
			if (notAnIntroSoundItem != null)
			{
				notAnIntroSoundItem.IsSelected = true;
			}
		}

		private Boolean CanLeftClickExecute()
		{
			// Clicks count while anything plays or is paused, or when a full-screen item exists.
			return CanStopExecute() || SoundItems.Any(b => b.IsFullScreen);
		}

		/// <summary>
		/// Shows the buttons, waits 5 s, then hides them again only if a full play is running.
		/// </summary>
		private async void LeftClickExecute()
		{
			ShowPlayerButtons = true;
      
			try
			{
				await _hideUnusedControlsDelay.StartNew(default(CancellationToken));
			}
			catch
			{
				return;
			}

			if (IsFullPlay)
			{
				ShowPlayerButtons = false;
			}
		}

		private Boolean CanDoubleClickZoomExecute()
		{
			// Returns false, so the double-click zoom command stays disabled.
			return false;
		}

		/// <summary>
		/// Toggles between MaxZoomFactor at the current zoom point and the unzoomed origin. Panning
		/// through CanBeMoved is allowed only after zooming in.
		/// </summary>
		private async void DoubleClickZoomExecute()
		{
			if (ZoomAnimator.ZoomFactor < MaxZoomFactor)
			{
				ZoomAnimator.ZoomDuration = new Duration(TimeSpan.FromMilliseconds(ZoomInAnimationDuration));
				ZoomAnimator.ZoomFactor = MaxZoomFactor;
				await ZoomAnimator.BeginAsync(default(CancellationToken));

				CanBeMoved = true;
			}
			else
			{
				CanBeMoved = false;

				ZoomAnimator.ZoomDuration = new Duration(TimeSpan.FromMilliseconds(ZoomOutAnimationDuration));
        ZoomAnimator.ZoomPoint = new Point(0, 0);
        ZoomAnimator.ZoomFactor = 1;
				await ZoomAnimator.BeginAsync(default(CancellationToken));
			}

			UpdateCommands();
		}

		/// <summary>
		/// Sets the same flag on both players; RemoveIgnoreSleepFails clears it on both.
		/// </summary>
		public void SetIgnoreSleepFails()
		{
			BackgroundMediaPlayer.IgnoreSleepFails = true;
			SpotMediaPlayer.IgnoreSleepFails = true;
		}

		internal void RemoveIgnoreSleepFails()
		{
			BackgroundMediaPlayer.IgnoreSleepFails = false;
			SpotMediaPlayer.IgnoreSleepFails = false;
		}

		/// <summary>
		/// These overloads convert milliseconds to a Duration. When no zoom is given, they derive
		/// it from the rect with CalculateRectZoomFactor.
		/// </summary>
		private Task ZoomingToRectAsync(Rect rect, Int64 durationInMillis, CancellationToken token = default)
		{
			Duration duration = new Duration(TimeSpan.FromMilliseconds(durationInMillis));
			return ZoomingToRectAsync(rect, duration, token);
		}

		private Task ZoomingToRectAsync(Rect rect, Duration duration, CancellationToken token = default)
		{
			var zoom = CalculateRectZoomFactor(rect);
			return ZoomingToRectAsync(rect, zoom, duration, token);
		}

		private Task ZoomingToRectAsync(Rect rect, Double zoom, Int64 durationInMillis, CancellationToken token = default)
		{
			var duration = new Duration(TimeSpan.FromMilliseconds(durationInMillis));
			return ZoomingToRectAsync(rect, zoom, duration, token);
		}

		/// <summary>
		/// Centres the view on the rect, clamped so the visible window stays inside the scaled
		/// image. layoutWidth is half the visible width in image units, and the centre is kept
		/// within [layoutWidth, ScaledImageWidth - layoutWidth]; the bounds swap when the image is
		/// narrower than the window. Example: player 800, image 800, zoom 2 gives layout 200 and a
		/// range of [200, 600]. A rect centred at 100 moves to 200, and the offset is (400 - 200) *
		/// 2 = 400.
		/// </summary>
		private Task ZoomingToRectAsync(Rect rect, Double zoom, Duration duration, CancellationToken token = default)
		{
			if (ZoomAnimator != null)
			{
				var itemCenterX = rect.X + rect.Width / 2;
				var itemCenterY = rect.Y + rect.Height / 2;
				var layoutWidth = PlayerWidth / 2 / zoom;
				var layoutHeight = PlayerHeight / 2 / zoom;
				var imageWidth = ScaledImageWidth - layoutWidth;
				var imageHeight = ScaledImageHeight - layoutHeight;

				if (imageWidth < layoutWidth)
				{
					Utils.Swap(ref layoutWidth, ref imageWidth);
				}

				if (imageHeight < layoutHeight)
				{
					Utils.Swap(ref layoutHeight, ref imageHeight);
				}

				if (itemCenterX < layoutWidth)
				{
					itemCenterX = layoutWidth;
				}

				if (itemCenterX > imageWidth)
				{
					itemCenterX = imageWidth;
				}

				if (itemCenterY < layoutHeight)
				{
					itemCenterY = layoutHeight;
				}

				if (itemCenterY > imageHeight)
				{
					itemCenterY = imageHeight;
				}

				var zoomPointX = (ScaledImageWidth / 2 - itemCenterX) * zoom;
				var zoomPointY = (ScaledImageHeight / 2 - itemCenterY) * zoom;
				var zoomPoint = new Point(zoomPointX, zoomPointY);

				ZoomAnimator.ZoomDuration = duration;
				ZoomAnimator.ZoomPoint = zoomPoint;
				ZoomAnimator.ZoomFactor = zoom;
				return ZoomAnimator.BeginAsync(token);
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// Takes the union of both spot rects, grows it by 10% on every side (20% per axis) and
		/// clips it to the image. Example: a union of 100,100 at 200x100 becomes 80,90 at 240x120.
		/// </summary>
		private Rect CalculateSpotsRect(SoundItemVM soundItem1, SoundItemVM soundItem2)
		{
			var rect1 = CalculateSpotRect(soundItem1);
			var rect2 = CalculateSpotRect(soundItem2);

			var unionRect = Rect.Union(rect1, rect2);
			var width = unionRect.Width * 1.2;
			var height = unionRect.Height * 1.2;
			var x = unionRect.X - unionRect.Width * 0.1;
			var y = unionRect.Y - unionRect.Height * 0.1;
		  unionRect = new Rect(x, y, width, height);

			var imageBounds = new Rect(0, 0, ScaledImageWidth, ScaledImageHeight);

			var bounds = Rect.Intersect(unionRect, imageBounds);

			return bounds;
		}

		/// <summary>
		/// Full-screen items cover the whole scaled image. Other items use their bounding box
		/// clipped to the image, which is Rect.Empty if the item lies wholly outside it.
		/// </summary>
		private Rect CalculateSpotRect(SoundItemVM soundItem)
		{
			Rect rect;
			var bounds = new Rect(0, 0, ScaledImageWidth, ScaledImageHeight);

			if (soundItem.IsFullScreen)
			{
				rect = bounds;
			}
			else
			{
				var x = soundItem.X;
				var y = soundItem.Y;
				var width = soundItem.Width;
				var height = soundItem.Height;

				rect = new Rect(x, y, width, height);
				rect = Rect.Intersect(rect, bounds);
			}

			return rect;
		}

		/// <summary>
		/// Takes half the zoom that would fit the rect to the player, so the rect fills about half
		/// the view, then clamps the result to [1, MaxZoomFactor]. Example: an 800x600 player and a
		/// 100x100 rect give min(8, 6) / 2 = 3.
		/// </summary>
		private Double CalculateRectZoomFactor(Rect rect)
		{
			var zoomWidth = PlayerWidth / rect.Width;
			var zoomHeight = PlayerHeight / rect.Height;
			var zoom = Math.Min(zoomWidth, zoomHeight) / 2;

			if (zoom > MaxZoomFactor)
			{
				zoom = MaxZoomFactor;
			}

			if (zoom < 1)
			{
				zoom = 1;
			}

			return zoom;
		}

		/// <summary>
		/// Predicts where the item will appear on screen after the clamping in ZoomingToRectAsync.
		/// It then tries, in order, to place the caption below the item, above it, to its left, to
		/// its right, and finally at its lower left when the text fits within the radius. At the
		/// end it keeps the text inside the player.
		/// </summary>
		private Point CalculateTitlePosition(SoundItemVM soundItem, Double textWidth, Double textHeight)
		{
			var rect = CalculateSpotRect(soundItem);
			var zoom = CalculateRectZoomFactor(rect);

			var layoutCenterX = PlayerWidth / 2;
			var layoutCenterY = PlayerHeight / 2;
			var layoutWidth = PlayerWidth / 2 / zoom;
			var layoutHeight = PlayerHeight / 2 / zoom;
			var imageWidth = ScaledImageWidth - layoutWidth;
			var imageHeight = ScaledImageHeight - layoutHeight;

			if (imageWidth < layoutWidth)
			{
				Utils.Swap(ref layoutWidth, ref imageWidth);
			}

			if (imageHeight < layoutHeight)
			{
				Utils.Swap(ref layoutHeight, ref imageHeight);
			}

			var soundItemCenterX = soundItem.X + soundItem.Radius;
			var soundItemCenterY = soundItem.Y + soundItem.Radius;

			if (soundItemCenterX < layoutWidth)
			{
				// When the view is clamped, the item sits off the player centre. Example: with
				// layoutWidth 200 and a centre at 150, the clamp is 50 image units, so the item
				// appears 50 * zoom pixels left of the player centre.
				soundItemCenterX = layoutWidth - soundItemCenterX;
				layoutCenterX = layoutCenterX - soundItemCenterX * zoom;
			}

			if (soundItemCenterX > imageWidth)
			{
				// Here the difference is negative, so the anchor moves right of the player centre.
				soundItemCenterX = imageWidth - soundItemCenterX;
				layoutCenterX = layoutCenterX - soundItemCenterX * zoom;
			}

			if (soundItemCenterY < layoutHeight)
			{
				soundItemCenterY = layoutHeight - soundItemCenterY;
				layoutCenterY = layoutCenterY - soundItemCenterY * zoom;
			}

			if (soundItemCenterY > imageHeight)
			{
				soundItemCenterY = imageHeight - soundItemCenterY;
				layoutCenterY = layoutCenterY - soundItemCenterY * zoom;
			}

			var spotRadius = soundItem.Radius * zoom;

			if (layoutCenterY + spotRadius + textHeight <= PlayerHeight)
			{
				layoutCenterY += spotRadius;
				layoutCenterX -= textWidth / 2;
			}
			else if (layoutCenterY - spotRadius - textHeight >= 0)
			{
				layoutCenterY = layoutCenterY - spotRadius - textHeight;
				layoutCenterX -= textWidth / 2;
			}
			else if (layoutCenterX - spotRadius - textWidth >= 0)
			{
				layoutCenterX = layoutCenterX - spotRadius - textWidth;
				layoutCenterY -= textHeight / 2;
			}
			else if (layoutCenterX - spotRadius - textWidth <= PlayerWidth)
			{
				layoutCenterX += spotRadius;
				layoutCenterY -= textHeight / 2;
			}
			else if (textWidth <= spotRadius && textHeight <= spotRadius)
			{
				layoutCenterX -= spotRadius;
				layoutCenterY = layoutCenterY + spotRadius - textHeight;
			}

			if (layoutCenterX < 0)
			{
				layoutCenterX = 0;
			}

			if (layoutCenterX + textWidth > PlayerWidth)
			{
				layoutCenterX = PlayerWidth - textWidth;
			}

			if (layoutCenterY < 0)
			{
				layoutCenterY = 0;
			}

			if (layoutCenterY + textHeight > PlayerHeight)
			{
				layoutCenterY = PlayerHeight - textHeight;
			}

			return new Point(layoutCenterX, layoutCenterY);
		}

		/// <summary>
		/// The story commands are not refreshed here; Refresh does that through
		/// RefreshPrevStoryAndNextStory.
		/// </summary>
		private void UpdateCommands()
		{
			_playCommand.RaiseCanExecuteChanged();
			_pauseCommand.RaiseCanExecuteChanged();
			_stopCommand.RaiseCanExecuteChanged();
			_doubleClickZoomCommand.RaiseCanExecuteChanged();
			_prevCommand.RaiseCanExecuteChanged();
			_nextCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Copies the file into a memory stream and closes the file stream right after copying. It
		/// then builds the image from the copy and rescales. A blank or missing path clears
		/// PhotoImage, and errors are swallowed.
		/// </summary>
		private void GetPhoto()
		{
			try
			{
				var path = AlbumWalkTapFile.ImageFilePath;

        if (String.IsNullOrWhiteSpace(path) || !FileUtils.Exists(path))
        {
          PhotoImage = null;
          return;
        }

				if (_photoImageStream != null)
				{
					_photoImageStream.Dispose();
					_photoImageStream = null;
				}

				_photoImageStream = new MemoryStream();
				using (var fileStream = File.OpenRead(path))
				{
					fileStream.Seek(0, SeekOrigin.Begin);
					fileStream.CopyTo(_photoImageStream);
				}

				_photoImageStream.Seek(0, SeekOrigin.Begin);
				var image = new BitmapImage();
				image.BeginInit();
				image.StreamSource = _photoImageStream;
				image.EndInit();
				PhotoImage = image;

				ReScaleImage();
			}
			catch (Exception e)
			{
				// ignored
			}
		}
    
		/// <summary>
		/// Fits the photo into the player with its aspect ratio kept, using the smaller of the two
		/// ratios. It then recomputes each item's pixel geometry from its raw coordinates. Example:
		/// a 4000x3000 photo in an 800x500 player gives ratios 0.2 and 0.1667, so the scale is
		/// 0.1667 and the image is 666.7x500.
		/// </summary>
		private void ReScaleImage()
		{
			if (PhotoImage == null || 
          Math.Abs(PhotoImage.PixelWidth) < Double.Epsilon || 
          Math.Abs(PhotoImage.PixelHeight) < Double.Epsilon)
			{
				return;
			}

			var ratioX = PlayerWidth / PhotoImage.PixelWidth;
			var ratioY = PlayerHeight / PhotoImage.PixelHeight;
			OriginalScale = ratioY < ratioX ? ratioY : ratioX;

			ScaledImageWidth = PhotoImage.PixelWidth * OriginalScale;
			ScaledImageHeight = PhotoImage.PixelHeight * OriginalScale;

			if (!IsFullPlay)
			{
				ZoomAnimator.Reset();
			}
      
			foreach (var sound in SoundItems)
			{
				// Raw values are fractions of the longer scaled side. Example: with max 666.7,
				// RawX 0.5 and RawRadius 0.1, the radius is 66.7 and X = 333.3 - 66.7 = 266.7, the
				// circle's top-left.
				var max = ScaledImageWidth > ScaledImageHeight ? ScaledImageWidth : ScaledImageHeight;
				var radius = max * sound.RawRadius;
				var x = sound.RawX * max - radius;
				var y = sound.RawY * max - radius;

				if (sound.IsFullScreen)
				{
				  sound.X = 0;
				  sound.Y = 0;
				  sound.Height = ScaledImageHeight;
				  sound.Width = ScaledImageWidth;
				}
				else
				{
				  sound.X = x;
				  sound.Y = y;
				  sound.Radius = radius;
				}

        // An item that is zoomed, or zooming in, is re-targeted at the current zoom factor so the
        // view follows the resize. This animation is not awaited.
        if (sound.SoundItemZoomState == SoundItemZoomState.ZoomingToFullScreen ||
            sound.SoundItemZoomState == SoundItemZoomState.Zoomed)
        {
          var titlePostion = CalculateTitlePosition(sound, SpotTextVM.TextWidth, SpotTextVM.TextHeight);
          SpotTextVM.SetPosition(titlePostion);

          var rect = CalculateSpotRect(sound);
          var zoom = ZoomAnimator.ZoomFactor;

          ZoomingToRectAsync(rect, zoom, ZoomOutAnimationDuration);
        }

        // SpotPoint follows any item that is not fully unzoomed.
        if (sound.SoundItemZoomState != SoundItemZoomState .UnZoomed)
				{
					SpotPoint = new Point(sound.X + sound.Radius, sound.Y + sound.Radius);
					SpotPointRadius = sound.Radius;
				}
			}

			SpotTopTitleVM.ReCalculateTitlePosition();
		}

		/// <summary>
		/// Rebuilds SoundItems from the tap file's spots. HasSound becomes true if there is
		/// background music or any spot. SoundItems is replaced in a single assignment at the end,
		/// so an error while parsing leaves it empty.
		/// </summary>
		private void GetTapAudio()
		{
			SoundItems = new List<SoundItemVM>();
      
			var tapFile = AlbumWalkTapFile?.TapData?.TapFile;

      if (tapFile == null)
			{
				return;
			}

      try
      {
	      var newSoundItems = new List<SoundItemVM>();
	      
				if (tapFile.BackgroundMusic != null)
				{
					HasSound = true;
					BackgroundMediaPlayer.VolumeCoef = tapFile.BackgroundMusic.Volume;
				}

				var showIntro = tapFile?.Spots?.Any() == true;
				HasSound |= showIntro;

				if (!showIntro)
				{
          // With no spots, SoundItems stays as the empty list set above.
          return;
        }

				foreach (var spot in tapFile?.Spots ?? Enumerable.Empty<IAWTapSpot>())
				{
					var strCenter = spot.Center;
					var rawRadius = spot.Radius ?? 0;
					var id = spot.Id;

					var max = ScaledImageWidth > ScaledImageHeight ? ScaledImageWidth : ScaledImageHeight;
					var radius = max * rawRadius;
					// The centre is text of the form {x,y}, parsed with the invariant culture. A
					// missing centre becomes (-1, -1), and a centre with fewer than two numbers
					// stops reading any further spots.
					var center = strCenter?.Trim('{').Trim('}').Split(',').Select(b => Double.Parse(b, CultureInfo.InvariantCulture)).ToArray() ?? new[] {-1.0, -1.0};
					if (center.Length < 2)
					{
						break;
					}

					// Stored centres are relative to the image centre, so half the scaled extent
					// over the longer side is added. Example: an 800x600 image (max 800) with
					// centre (0.1, -0.05) gives rawX = 0.1 + 0.5 = 0.6 and rawY = -0.05 + 0.375 =
					// 0.325.
					var rawX = center[0] + ScaledImageWidth / max * 0.5;
					var rawY = center[1] + ScaledImageHeight / max * 0.5;
					var x = rawX * max - radius;
					var y = rawY * max - radius;

					var path = AlbumWalkTapFile.GetSpotAudioFilePath(id);

					var soundItem = new SoundItemVM(spot, rawX, rawY, rawRadius, OnSoundItemClick, OnSoundItemDoubleClick, OnSoundItemMove, OnSoundItemResize);

					if (soundItem.IsFullScreen)
					{
						soundItem.X = 0;
						soundItem.Y = 0;
						soundItem.Height = ScaledImageHeight;
						soundItem.Width = ScaledImageWidth;
					}
					else
					{
						soundItem.X = x;
						soundItem.Y = y;
						soundItem.Radius = radius;
					}
					
					soundItem.Id = id;
					soundItem.SetAudioFile(path);
					newSoundItems.Add(soundItem);
				}
				
        SoundItems = newSoundItems;
      }
      catch (Exception e)
      {
        // ignored
      }
		}

		/// <summary>
		/// An async void wrapper, so the item's click callback can start the asynchronous handler.
		/// </summary>
		private async void OnSoundItemClick(SoundItemVM soundItemVM, Boolean showTitle = false)
		{
			await OnSoundItemClickAsync(soundItemVM, showTitle);
		}

		private void RefreshPrevStoryAndNextStory()
		{
			_prevStoryCommand.RaiseCanExecuteChanged();
			_nextStoryCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// In edit mode a click only selects the item and reports its SpotId. During a full play
		/// clicks are ignored. Otherwise it stops whatever is running: clicking the playing item
		/// just stops it, and any other item is played alone, one at a time through
		/// _playSingleSpotAwaiter.
		/// </summary>
		private async Task OnSoundItemClickAsync(SoundItemVM soundItemVM, Boolean showTitle = false)
		{
			try
			{
				// Any intro item is replaced by the first intro item in the list.
				if (soundItemVM.IsIntro)
				{
					soundItemVM = SoundItems.FirstOrDefault(b => b.IsIntro);
				}

				if (IsEditMode)
				{
					foreach (var spotVM in SoundItems)
					{
						spotVM.IsSelected = false;
					}

					if (soundItemVM == null)
					{
						return;
					}

					soundItemVM.IsSelected = true;

					AWStorySpotSelectionChanged?.Invoke(soundItemVM.SpotId);
					return;
				}

				if (IsFullPlay)
				{
					return;
				}

				var isPlaying = soundItemVM.IsPlaying;

				if (CanStopExecute())
				{
					StopExecute();
					ShowPlayerButtons = true;
				}

				if (isPlaying)
				{
					return;
				}

				_stopCts ??= new CancellationTokenSource();

				if (_stopCts.IsCancellationRequested)
				{
					_stopCts.Dispose();
					_stopCts = new CancellationTokenSource();
				}

				var token = _stopCts.Token;

				await _playSingleSpotAwaiter;
        _playSingleSpotAwaiter.Reset();

				if (showTitle)
				{
					SpotTopTitleVM.SetSpot(soundItemVM);
				}

				// The top title shows only when showTitle is requested, and the finally hides it
				// again.
				SpotTopTitleVM.ShowText = showTitle;
				await PlaySoundItem(soundItemVM, token);
			}
			finally
			{
				SpotTopTitleVM.ShowText = false;
				_playSingleSpotAwaiter.Set();
			}
		}

		private void OnSoundItemDoubleClick(SoundItemVM soundItemVM)
		{
		}

		/// <summary>
		/// Clamps the item so its centre stays within the image; X and Y are the top-left, so
		/// -Radius lets the circle overhang by its radius. It then converts back to raw fractions
		/// and writes the centre, relative to the image centre, in the {x,y} form that GetTapAudio
		/// parses.
		/// </summary>
		private void OnSoundItemMove(SoundItemVM soundItemVM, (Double horizontalChange, Double verticalChange) changes)
		{
			var newX = soundItemVM.X + changes.horizontalChange;
			var newY = soundItemVM.Y + changes.verticalChange;

			if (newX < -soundItemVM.Radius)
			{
				newX = -soundItemVM.Radius;
			}

			if (newY < -soundItemVM.Radius)
			{
				newY = -soundItemVM.Radius;
			}

			if (newX + soundItemVM.Radius > ScaledImageWidth)
			{
				newX = ScaledImageWidth - soundItemVM.Radius;
			}

			if (newY + soundItemVM.Radius > ScaledImageHeight)
			{
				newY = ScaledImageHeight - soundItemVM.Radius;
			}

			soundItemVM.X = newX;
			soundItemVM.Y = newY;

			var max = ScaledImageWidth > ScaledImageHeight ? ScaledImageWidth : ScaledImageHeight;
			var radius = max * soundItemVM.RawRadius;
			soundItemVM.RawX = (newX + radius) / max;
			soundItemVM.RawY = (newY + radius) / max;

			// Example: max 800, width 800, height 600, RawX 0.6 and RawY 0.325 give a centre of
			// about {0.1,-0.05}.
			var newRawX = soundItemVM.RawX - ScaledImageWidth / max * 0.5;
			var newRawY = soundItemVM.RawY - ScaledImageHeight / max * 0.5;
			var center = "{" + newRawX.ToString(CultureInfo.InvariantCulture) + "," + newRawY.ToString(CultureInfo.InvariantCulture) + "}";

			AlbumWalkTapFile.SetStorySpotCenter(soundItemVM.SpotId, center, true);
		}

		/// <summary>
		/// Uses only the horizontal drag. The radius is clamped to between 20 and half the longer
		/// image side. RawRadius and the top-left are then recomputed from the unchanged raw
		/// centre, so the circle grows around its centre. Example: max 800, RawX 0.5 and radius 100
		/// give X = 400 - 100 = 300.
		/// </summary>
		private void OnSoundItemResize(SoundItemVM soundItemVM, (Double horizontalChange, Double verticalChange) changes)
		{
			var newRadius = soundItemVM.Radius + changes.horizontalChange;

			var deltaRadius = 20;
			if (newRadius < deltaRadius)
			{
				newRadius = deltaRadius;
			}

			if (newRadius > Math.Max(ScaledImageHeight, ScaledImageWidth) / 2)
			{
				newRadius = Math.Max(ScaledImageHeight, ScaledImageWidth) / 2;
			}

			if (Math.Abs(soundItemVM.Radius - newRadius) < Double.Epsilon)
			{
				return;
			}

			soundItemVM.Radius = newRadius;

			var max = ScaledImageWidth > ScaledImageHeight ? ScaledImageWidth : ScaledImageHeight;
			var rawRadius = newRadius / max;
			soundItemVM.RawRadius = rawRadius;

			var radius = max * rawRadius;
			var x = soundItemVM.RawX * max - radius;
			var y = soundItemVM.RawY * max - radius;
			soundItemVM.X = x;
			soundItemVM.Y = y;

			AlbumWalkTapFile.SetStorySpotRadius(soundItemVM.SpotId, soundItemVM.RawRadius, true);
		}

		/// <summary>
		/// Plays the item's audio fragments in order on the spot player and marks it as the only
		/// playing item. Fragment offsets and durations are multiplied by 1000 before they are
		/// passed on. A missing fragment file during full play waits MinSoundPlaybackDuration
		/// unless cancelled, then returns. The finally restores IsPlaying and the skip buttons.
		/// </summary>
		private async Task PlaySoundItem(SoundItemVM soundItemVM, CancellationToken token)
		{
			try
			{
        SpotMediaPlayer.Stop();
        SpotMediaPlayer.Close();

				if (token.IsCancellationRequested)
				{
					if (IsFullPlay)
					{
						await Task.Delay(MinSoundPlaybackDuration, token);
					}

					return;
				}

				SpotMediaPlayer.Volume = VolumeCurrent;

				foreach (var soundItem in SoundItems)
				{
					soundItem.IsPlaying = false;
				}

				soundItemVM.IsPlaying = true;
				ShowSkipButtons = IsFullPlay;
				UpdateCommands();

				var taskStopWatch = new Stopwatch();
				taskStopWatch.Start();

				foreach (var audioFragment in soundItemVM.AudioFragments)
				{
					if (token.IsCancellationRequested)
					{
						return;
					}

					// Fragments without an Id are skipped.
					if (audioFragment?.Id == null)
					{
						continue;
					}

					var path = AlbumWalkTapFile.GetSpotAudioFragmentFilePath(audioFragment.Id);

					if (path == null || !FileUtils.Exists(path))
					{
						if (IsFullPlay)
						{
							await Task.Delay(MinSoundPlaybackDuration, token);
						}

						return;
					}

					await SpotMediaPlayer.Open(path, token);
					await SpotMediaPlayer.PlayFragment(audioFragment.Offset * 1000, audioFragment.Duration * 1000, token);
				}

				taskStopWatch.Stop();

				if (token.IsCancellationRequested)
				{
					return;
				}
			}
			catch (OperationCanceledException e)
			{
				// ignored
			}
			catch (Exception e)
			{
				// ignored
			}
			finally
			{
				soundItemVM.IsPlaying = false;
				ShowSkipButtons = true;
				UpdateCommands();
			}
		}
    
		/// <summary>
		/// Restarts the background track and awaits its end. It then pads short tracks up to the
		/// minimum length or adds a ZoomOutAnimationDuration tail. With no file, or with a
		/// cancelled token, it returns at once. Cancellation and errors are swallowed.
		/// </summary>
		private async Task PlayBackgroundSound(CancellationToken token)
		{
      var path = AlbumWalkTapFile?.BackgroundAudioFilePath;
		  var tapFile = AlbumWalkTapFile?.TapData.TapFile;

      try
      {
        BackgroundMediaPlayer.Stop();
        BackgroundMediaPlayer.Close();

        if (path == null || !FileUtils.Exists(path) || token.IsCancellationRequested)
        {
          UpdateCommands();
          return;
        }
        
        await BackgroundMediaPlayer.Open(path, token);

        if (token.IsCancellationRequested)
        {
          UpdateCommands();
          return;
        }

        BackgroundMediaPlayer.Volume = VolumeCurrent;
        var task = BackgroundMediaPlayer.Play(token);
        UpdateCommands();

        var stopWatch = new Stopwatch();
        stopWatch.Start();
        await task;
        stopWatch.Stop();

        // Example: a 3 s track waits 4.5 s more (7500 - 3000 ms), while a 10 s track waits 0.5 s.
        if ((Int32) stopWatch.ElapsedMilliseconds < MinSoundPlaybackDuration)
        {
          await Task.Delay(MinSoundPlaybackDuration - (Int32) stopWatch.ElapsedMilliseconds, token);
        }
        else
        {
          await Task.Delay(ZoomOutAnimationDuration, token);
        }
      }
      catch (OperationCanceledException e)
      {
        // ignored - TaskCanceledException
      }
      catch (Exception e)
      {
        // ignored
      }
  
      UpdateCommands();
		}

		/// <summary>
		/// An unknown spot id reports a null selection. A known one behaves like a click on that
		/// item.
		/// </summary>
		public void SelectAWSpot(String spotId, Boolean showTitle = false)
		{
			var soundItem = SoundItems.FirstOrDefault(b => b.SpotId == spotId);
			if (soundItem == null)
			{
				AWStorySpotSelectionChanged?.Invoke(null);
				return;
			}

			OnSoundItemClick(soundItem, showTitle);
		}
    
    #endregion

    #region Public Methods

    /// <summary>
    /// Clears the edit and display flags and stops playback, which cancels the current stop token.
    /// </summary>
    public void Reset()
		{
			IsEditMode = false;
			HideSoundPoints = false;
			HasSound = false;
			CanBeMoved = false;
			StopExecute();
		}

		/// <summary>
		/// Order matters: GetPhoto sets the scaled image size that GetTapAudio uses to place the
		/// items.
		/// </summary>
		public void Refresh()
		{
			Reset();
			GetPhoto();
			GetTapAudio();
			RefreshPrevStoryAndNextStory();
		}

		#endregion
    
		#region Private Properties

		public Boolean PowerModePause { get; internal set; }
    public IList<SoundItemVM> SoundItems
		{
			get => Get<IList<SoundItemVM>>();
			private set => Set(value);
		}

		/// <summary>
		/// Builds a new list on every read, so loops and index lookups each work on a fresh
		/// snapshot of the non-skipped items.
		/// </summary>
		public IList<SoundItemVM> FullPlaySoundItems => SoundItems.Where(b => !b.IsSkipped).ToList();

		/// <summary>
		/// Every assignment refreshes the command states, because Next and Prev depend on the
		/// current item.
		/// </summary>
		public SoundItemVM CurrentSoundItem
		{
			get => Get<SoundItemVM>();
			set
			{
				Set(value);
				UpdateCommands();
			}
		}

		public Boolean IsFirstSpot
		{
			get
			{
        if (CurrentSoundItem != null)
        {
          return CurrentSoundItem == FullPlaySoundItems.FirstOrDefault(b => !b.IsIntro);
        }

        return false;
      }
		}

		public Boolean IsLastSpot
		{
			get
			{
        if (CurrentSoundItem != null)
        {
          return CurrentSoundItem == FullPlaySoundItems.LastOrDefault(b => !b.IsIntro);
        }

        return false;
      }
		}

		/// <summary>
		/// Null when there is no current item, when it is not in the list, or when it is the first.
		/// </summary>
		public SoundItemVM PrevSoundItem
		{
			get
			{
				var soundItem = CurrentSoundItem;
				var soundItems = FullPlaySoundItems;
      
				if (soundItem == null || soundItems.Count <= 0)
				{
					return null;
				}

				var index = soundItems.IndexOf(soundItem);
				if (index <= 0)
				{
					return null;
				}

				var prevIndex = index - 1;
				return prevIndex < soundItems.Count ? soundItems[prevIndex] : null;
			}
		}

		/// <summary>
		/// Null past the last item, which is what ends the full-play loop.
		/// </summary>
		public SoundItemVM NextSoundItem
		{
			get
			{
				var soundItem = CurrentSoundItem;
				var soundItems = FullPlaySoundItems;

				if (soundItem == null || soundItems.Count <= 0)
				{
					return null;
				}

				var index = soundItems.IndexOf(soundItem);
				if (index < 0)
				{
					return null;
				}

				var nextIndex = index + 1;
				return nextIndex < soundItems.Count ? soundItems[nextIndex] : null;
			}
		}

		public BitmapImage PhotoImage
		{
			get => _photoImage; 
			set
			{
				_photoImage = value;
				RaisePropertyChanged(nameof(PhotoImage));
			}
		}

		#endregion

		#region Commands

		public ICommand PlayCommand => _playCommand;

		public ICommand PauseCommand => _pauseCommand;

		public ICommand StopCommand => _stopCommand;
    
		public ICommand IsEnabledCommand => _isEnabledCommand;
    
		public ICommand EditModeCommand => _editModeCommand;
    
		public ICommand LeftClickCommand => _leftClickCommand;
    
		public ICommand DoubleClickZoomCommand => _doubleClickZoomCommand;

		public ICommand PlayPauseCommand => _playPauseCommand;

		public ICommand PrevCommand => _prevCommand;
    
		public ICommand NextCommand => _nextCommand;
    
		public ICommand PrevStoryCommand => _prevStoryCommand;
    
		public ICommand NextStoryCommand => _nextStoryCommand;
		
		#endregion

		#region Volume

		public Double VolumeMin => 0;
		public Double VolumeMax => 1.0F;

		/// <summary>
		/// Clamped to [0, 1] and pushed to both players. Example: 1.3 is stored as 1.0.
		/// </summary>
		public Double VolumeCurrent
		{
			get => _currentVolume;
			set
			{
				if (Math.Abs(_currentVolume - value) < Double.Epsilon)
				{
					return;
				}
				
				if (value > VolumeMax)
				{
					_currentVolume = VolumeMax;
				}
				else if (value < VolumeMin)
				{
					_currentVolume = VolumeMin;
				}
				else
				{
					_currentVolume = value;
				}

				SpotMediaPlayer.Volume = _currentVolume;
				BackgroundMediaPlayer.Volume = _currentVolume;
				RaisePropertyChanged(nameof(VolumeCurrent));
			}
		}

		#endregion

    private void ReleaseUnmanagedResources()
    {
    }

    /// <summary>
    /// When disposing, it also disposes the current tap file (cast to IDisposable), the animator,
    /// the cancellation sources and the photo stream. The finalizer path calls only
    /// ReleaseUnmanagedResources.
    /// </summary>
    private void Dispose(Boolean disposing)
    {
      ReleaseUnmanagedResources();

      if (disposing)
      {
        ((IDisposable)AlbumWalkTapFile)?.Dispose();
        ZoomAnimator?.Dispose();
        _stopCts?.Dispose();
        _spotStopCts?.Dispose();
        _zoomOutCts?.Dispose();
        _zoomInCts?.Dispose();
        _photoImageStream?.Dispose();
      }
    }

    public void Dispose()
    {
			Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~AlphaMediaPlayerWpfVM()
    {
      Dispose(false);
    }

    #region PropertyIds

    /// <summary>
    /// Called with the SpotId on an edit-mode selection, and with null when SelectAWSpot finds no
    /// match. Its getter is private.
    /// </summary>
    public Action<String> AWStorySpotSelectionChanged { private get; set; }
    
    #region Enums

    private enum SkipDirection
    {
      None,
      Previous,
      Next
    }

    #endregion

		#endregion

  }
}
