/*
 * Hosts the WPF player either inside WinForms through an ElementHost or directly as WPF content,
 * and passes its view model's state on to the rest of the application. DisplayMedia looks up the
 * tap file for a media item in the injected pool and hands it to the view model in the requested
 * mode. When the view model's file changes, a global MediaSelected event is published; spot and
 * play-state changes are raised again from this class. Screen lock and system suspend pause
 * playback and are tracked as flags. Playback resumes only after both flags have cleared, and only
 * if this class did the pausing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Win32;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.Media.Views
{
    /// <summary>
    /// Bit flags, because a lock and a suspend can overlap. Each flag is cleared on its own, and
    /// resume waits for the combined value to reach zero.
    /// </summary>
    [Flags]
    public enum SuspensionFlags
    {
        ScreenLock = 1,
        Suspend = 2,
    }

    public class AlphaMediaPlayerWpf : AlphaPlayerBase
    {
        #region Fields

        private IAlbumWalkTapFilePool _albumWalkTapFilePool;
        private IFtmDatabaseNext _ftmDatabaseNext;
        private WorkItem _workItem;
        private readonly ElementHost _elementHost;
        private readonly AlphaMediaPlayerWpfView _alphaMediaPlayerWpfView;
        private readonly IAwPlayerVM _alphaMediaPlayerWpfVM;
        private Action<string> _aWStorySpotSelectionChanged;
        private DataManager _dataManager;
        /// <summary>
        /// Changes made through the dependency property, for example by binding, reach the
        /// callback. The callback calls the AlbumWalkTapFile setter, so the view model displays the
        /// new file.
        /// </summary>
        public static readonly DependencyProperty AlbumWalkTapFileProperty = DependencyProperty.Register(
            "AlbumWalkTapFile", typeof(IAlbumWalkTapFile), typeof(AlphaMediaPlayerWpf),
            new PropertyMetadata(AlbumWalkTapFileChangedCallback));

        /// <summary>
        /// Records whether a lock, a suspend, or both are in effect; zero means neither.
        /// </summary>
        private SuspensionFlags SuspensionState { get; set; }

        /// <summary>
        /// True only while playback is paused because of a lock or suspend, so resume never
        /// restarts playback the user paused.
        /// </summary>
        private bool SuspensionPaused { get; set; }

        private static void AlbumWalkTapFileChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var player = d as AlphaMediaPlayerWpf;
            if (player != null)
            {
                player.AlbumWalkTapFile = e.NewValue as IAlbumWalkTapFile;
            }
        }

        public override event EventHandler<IAWTapSpot> SoundSpotChanged;
        public override event EventHandler StateChanged;

        #endregion

        #region AlphaPlayer

        public override double VolumeMin => _alphaMediaPlayerWpfVM.VolumeMin;

        public override double VolumeMax => _alphaMediaPlayerWpfVM.VolumeMax;

        public override double VolumeCurrent
        {
            get => _alphaMediaPlayerWpfVM.VolumeCurrent;
            set
            {
                _alphaMediaPlayerWpfVM.VolumeCurrent = value;
                // Saves the view model's value rather than the value passed in, so the stored
                // setting matches whatever the view model ended up with.
                Settings.Default.AlphaPlayerVolume = _alphaMediaPlayerWpfVM.VolumeCurrent;
            }
        }

        public override bool Visible
        {
            get => base.Visible;
            set
            {
                // Hiding the player stops playback; showing it does not start playback.
                if (!value)
                {
                    _alphaMediaPlayerWpfVM.StopCommand.Execute(null);
                }

                base.Visible = value;
                AlphaMediaPlayerFocusSet();
            }
        }

        /// <summary>
        /// Focuses this control, the ElementHost and the WPF view, then gives the view keyboard
        /// focus so key presses reach the player.
        /// </summary>
        private void AlphaMediaPlayerFocusSet()
        {
            Focus();
            _elementHost?.Focus();
            _alphaMediaPlayerWpfView.Focus();
            Keyboard.Focus(_alphaMediaPlayerWpfView); // Keyboard.Focus will not obtain keyboard focus unless the element is focusable, the Focusable property is set to true, and the IsEnabled property is set to true
        }

        #endregion

        #region Dependency injection

        [ServiceDependency]
        public IAlbumWalkTapFilePool AlbumWalkTapFilePool
        {
            set => _albumWalkTapFilePool = value;
        }

        [ServiceDependency]
        public IDataService DataManager
        {
            // Only a DataManager is kept. Any other IDataService leaves the field null, and
            // MediaSelected then carries a null data manager.
            set => _dataManager = value as DataManager;
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set => _workItem = value;
        }

        [EventPublication("MediaSelected", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaSelected;

        #endregion

        #region Public members

        /// <summary>
        /// When true, a file set through AlbumWalkTapFile is shown as SinglePage instead of
        /// SingleStory.
        /// </summary>
        public bool IsPreviewMode { get; set; } = false;

        public IAlbumWalkTapFile AlbumWalkTapFile
        {
            get => (IAlbumWalkTapFile)GetValue(AlbumWalkTapFileProperty);
            set
            {
                SetValue(AlbumWalkTapFileProperty, value);
                _alphaMediaPlayerWpfVM.DisplayStory(value, IsPreviewMode ? AwPlayerMode.SinglePage : AwPlayerMode.SingleStory);
            }
        }

        public AlphaMediaPlayerWpf()
            : this(false) { }

        /// <summary>
        /// isWinForms picks the hosting. The view goes either into the ElementHost that ToControl
        /// returns or becomes this control's own Content.
        /// </summary>
        public AlphaMediaPlayerWpf(bool isWinForms)
        {
            _alphaMediaPlayerWpfView = new AlphaMediaPlayerWpfView();
            _alphaMediaPlayerWpfView.MouseDown += _alphaMediaPlayer_MouseDown;

            _alphaMediaPlayerWpfVM = new AlphaMediaPlayerWpfVM();
            _alphaMediaPlayerWpfView.DataContext = _alphaMediaPlayerWpfVM;

            _elementHost = new ElementHost { BackColor = Color.Transparent };

            if (isWinForms)
            {
                _elementHost.Child = _alphaMediaPlayerWpfView;
            }
            else
            {
                Content = _alphaMediaPlayerWpfView;
            }

            Tag = _alphaMediaPlayerWpfVM;

            _alphaMediaPlayerWpfView.Unloaded += AlphaMediaPlayerWpfViewOnUnloaded;
            _alphaMediaPlayerWpfVM.AWStorySpotSelectionChanged = OnAWStorySpotSelectionChanged;
            _alphaMediaPlayerWpfVM.PropertyChanged += AlphaMediaPlayerWpfVM_PropertyChanged;

            // subscribe to sys events
            try
            {
                // SystemEvents are static events and keep these handlers referenced until
                // Unsubscribe removes them. If subscribing fails, the error is ignored and the
                // player simply does not pause on lock or suspend.
                SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
                SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
            }
            catch { /*empty*/ }

            // A weak subscription limited to IsPlaying, so this handler does not keep the control
            // alive through the view model.
            PropertyChangedEventManager.AddHandler(_alphaMediaPlayerWpfVM, _alphaMediaPlayerWpfVM_IsPlayingChanged, nameof(_alphaMediaPlayerWpfVM.IsPlaying));
        }

        private void AlphaMediaPlayerWpfVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to a change of file, and only once the pool has been injected.
            if (e.PropertyName != nameof(AlphaMediaPlayerWpfVM.AlbumWalkTapFile)) return;

            if (_albumWalkTapFilePool == null) return;
            if (!(sender is IAwPlayerVM avm)) return;

            // The pool maps the file back to its media item, which is published as a one-item
            // list.
            var media = _albumWalkTapFilePool.GetAssociatedMedia(avm.AlbumWalkTapFile);
            MediaSelected?.Raise(this, new MediaEventArgs(_dataManager, new List<IMedia>(1) { media }));
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            switch (e.Reason)
            {
                case SessionSwitchReason.SessionLock:
                    SuspensionState |= SuspensionFlags.ScreenLock;
                    // Lock adds its flag and pauses. Unlock clears only the lock flag, so resume
                    // still waits if a suspend is also in effect.
                    DoSuspendPause();
                    break;
                case SessionSwitchReason.SessionUnlock:
                    SuspensionState &= ~SuspensionFlags.ScreenLock;
                    DoSuspendResume();
                    break;
            }
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    SuspensionState |= SuspensionFlags.Suspend;
                    DoSuspendPause();
                    _alphaMediaPlayerWpfVM.SetIgnoreSleepFails();
                    break;
                case PowerModes.Resume:
                    SuspensionState &= ~SuspensionFlags.Suspend;
                    DoSuspendResume();
                    break;
            }
        }

        private void DoSuspendPause()
        {
            // Pauses only if Pause can execute and no earlier lock or suspend has already paused,
            // so a suspend during a lock is not recorded twice.
            if (_alphaMediaPlayerWpfVM.PauseCommand.CanExecute(null) &&
                !SuspensionPaused)
            {
                _alphaMediaPlayerWpfVM.PauseCommand.Execute(null);
                SuspensionPaused = true;
            }
        }

        private void DoSuspendResume()
        {
            // Example: lock, then suspend, sets both flags. Unlock leaves Suspend set, so nothing
            // happens. Resume brings the state to zero and playback restarts. If the user had
            // paused before the lock, SuspensionPaused is false and nothing restarts.
            if (!SuspensionPaused || SuspensionState != 0)
            {
                return;
            }

            // The flag is cleared even when Play cannot execute, so a later lock or suspend can
            // pause again.
            SuspensionPaused = false;
            if (_alphaMediaPlayerWpfVM.PlayCommand.CanExecute(null))
            {
                _alphaMediaPlayerWpfVM.PlayCommand.Execute(null);
            }
        }

        private void _alphaMediaPlayerWpfVM_IsPlayingChanged(object sender, EventArgs e)
        {
            // Copies the view model's play state into this control before raising StateChanged, so
            // handlers read the new value.
            IsPlaying = _alphaMediaPlayerWpfVM.IsPlaying;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private void _alphaMediaPlayer_MouseDown(object sender, EventArgs e)
        {
            if (Visible)
            {
                AlphaMediaPlayerFocusSet();
            }
        }

        /// <summary>
        /// Stops playback and detaches the view and property handlers once the view unloads; the
        /// system event handlers are left for Unsubscribe.
        /// </summary>
        private void AlphaMediaPlayerWpfViewOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _alphaMediaPlayerWpfVM.StopCommand.Execute(null);
            _alphaMediaPlayerWpfView.Unloaded -= AlphaMediaPlayerWpfViewOnUnloaded;
            _alphaMediaPlayerWpfView.MouseDown -= _alphaMediaPlayer_MouseDown;
            _alphaMediaPlayerWpfVM.PropertyChanged -= AlphaMediaPlayerWpfVM_PropertyChanged;
        }

        internal override void Unsubscribe()
        {
            // remove handlers
            try
            {
                SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
                SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;
            }
            catch { /*empty*/ }
        }

        public override void Refresh() => _alphaMediaPlayerWpfVM.Refresh();

        public override void DisplayMedia(IMedia awMedia, bool isRefresh = false, AwPlayerMode mode = AwPlayerMode.SingleStory)
        {
            // Tap files and spot items are accepted. A refresh reloads the view model without
            // changing the file or the focus, and OnPageDisplayed runs in both cases.
            if (ImageUtils.IsTap(awMedia.Filename) || awMedia.FileType == FileTypeEnum.AwSpot)
            {
                if (!isRefresh)
                {
                    AlphaMediaPlayerFocusSet();
                    DisplayAwalk(awMedia, mode);
                }
                else
                {
                    Refresh();
                }

                OnPageDisplayed();
            }
            else
            {
                throw new NotSupportedException("Displaying is not supported for this file type.");
            }
        }

        public override Action<string> AWStorySpotSelectionChanged
        {
            set => _aWStorySpotSelectionChanged = value;
        }

        private void OnAWStorySpotSelectionChanged(string spotId)
        {
            // Stored so the next DisplayAwalk can select this spot again, then passed to the
            // outside handler if one is set.
            LastAwalkSelectedSpot = spotId;
            _aWStorySpotSelectionChanged?.Invoke(spotId);
        }

        /// <summary>
        /// Moves the SoundSpotChanged subscription from the previous file to whichever file the
        /// view model shows afterwards, so only the shown file forwards spot changes.
        /// </summary>
        private void DisplayAwalk(IMedia awMedia, AwPlayerMode mode = AwPlayerMode.SingleStory)
        {
            try
            {
                if (_alphaMediaPlayerWpfVM.AlbumWalkTapFile != null)
                {
                    _alphaMediaPlayerWpfVM.AlbumWalkTapFile.SoundSpotChanged -= AlbumWalkTapFileOnSoundSpotChanged;
                }

                // The work item's shared state is read before the mode is checked. With a positive
                // person id and SingleSpot mode, only that person's spots are shown.
                var obj = _workItem.RootWorkItem.State["MediaShowTapPersonId"];
                if (obj is long personId && personId > 0 && mode == AwPlayerMode.SingleSpot)
                {
                    _alphaMediaPlayerWpfVM.DisplayPerson(_albumWalkTapFilePool?[awMedia], personId);
                }
                else if(mode == AwPlayerMode.AlbumSlideShow && awMedia != null && awMedia.FileType == FileTypeEnum.AwSpot && awMedia.ChildMedia?.Count > 0)
                {
                    _alphaMediaPlayerWpfVM.DisplayStory(_albumWalkTapFilePool?[awMedia.ChildMedia.First()], mode);
                }
                else
                {
                    // With no pool injected, the view model is given a null file.
                    _alphaMediaPlayerWpfVM.DisplayStory(_albumWalkTapFilePool?[awMedia], mode);
                }

                if (_alphaMediaPlayerWpfVM.AlbumWalkTapFile != null)
                {
                    _alphaMediaPlayerWpfVM.AlbumWalkTapFile.SoundSpotChanged += AlbumWalkTapFileOnSoundSpotChanged;
                }

                // Selects the previously chosen spot again in the newly shown file, passing false
                // for isVisible.
                _alphaMediaPlayerWpfVM.SelectAWSpot(LastAwalkSelectedSpot, false);
            }
            catch
            {
                // Any failure, including a missing work item, clears LastAwalkfile.
                LastAwalkfile = null;
            }
        }

        #endregion

        private void AlbumWalkTapFileOnSoundSpotChanged(object sender, IAWTapSpot spot)
        {
            SoundSpotChanged?.Invoke(sender, spot);
        }

        protected override System.Windows.Forms.Control ToControl() => _elementHost;
    }
}
