/*
 * Wraps a WPF MediaPlayer so that opening, playing and pausing can be awaited. Open, Play and
 * Pause start the player and return a background task that checks the shared State every 50 ms.
 * While each task runs, MediaPlayer event handlers move State to Opened, Ended or Failed, and Stop
 * and Close set State directly. A continuation on the caller's synchronization context unhooks
 * those handlers once the task ends. Open should run before Play, because Play's failure fallback
 * reads the duration that Open parsed from the file.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using FTM.Media.MPEG4;

namespace FTM.Media.Views
{
    public class AsyncMediaPlayer : IAsyncSoundPlayer
    {
        private readonly MediaPlayer _mediaPlayer;
        private MPEG4MovieInfo _mediaInfo;
        /// <summary>
        /// Each wait task is kept so that a second call made while it is still running gets the
        /// same task back instead of adding another set of handlers.
        /// </summary>
        private Task _pausedWaitTask;
        private Task _endedWaitTask;
        private Task<bool> _openedWaitTask;

        /// <summary>
        /// Event handlers and public methods write this, and the polling tasks read it on
        /// thread-pool threads; it is the only channel between them.
        /// </summary>
        public SoundPlayerState State { get; private set; }

        public MPEG4MovieInfo MediaInfo => _mediaInfo;

        public bool IsPlaying => State == SoundPlayerState.Playing;

        public bool IsPaused => State == SoundPlayerState.Paused;

        public bool Loop { get; set; }

        public Task PausedWaitTask => _pausedWaitTask;

        public Task EndedWaitTask => _endedWaitTask;

        public double Volume
        {
            get { return _mediaPlayer.Volume; }
            set { _mediaPlayer.Volume = value; }
        }

        public AsyncMediaPlayer()
        {
            _mediaPlayer = new MediaPlayer();
        }

        public Task<bool> Open(Uri source, CancellationToken token)
        {
            State = SoundPlayerState.Opening;
            // The file is parsed from its local path before the player opens it; the duration read
            // here is used when playback fails, and Close clears it.
            _mediaInfo = MPEG4MovieInfo.ReadMovieInfo(source.LocalPath);
            _mediaPlayer.Open(source);
            _openedWaitTask = MediaOpenedWaitTask(token);
            return _openedWaitTask;
        }

        public void Close()
        {
            _mediaPlayer.Close();
            _mediaInfo = null;
            State = SoundPlayerState.Closed;
        }

        public Task Play(CancellationToken token)
        {
            // A failure reported before Play keeps the Failed state, so the ended wait goes
            // straight to its remaining-time delay.
            if (State != SoundPlayerState.Failed) State = SoundPlayerState.Playing;
            // The wait hooks MediaEnded before Play starts the player, so the handler is already
            // in place when the end event arrives.
            _endedWaitTask = MediaEndedWaitTask(token);            
            _mediaPlayer.Play();            
            return _endedWaitTask;
        }

        public void Stop()
        {            
            _mediaPlayer.Stop();            
            State = SoundPlayerState.Stopped;
        }

        public Task Pause(CancellationToken token)
        {
            _mediaPlayer.Pause();
            State = SoundPlayerState.Paused;
            _pausedWaitTask = MediaPausedWaitTask(token);
            return PausedWaitTask;
        }


        private Task<bool> MediaOpenedWaitTask(CancellationToken token)
        {
            // While an earlier open is still being waited on, that task is returned unchanged, and
            // the token from the first call still governs it.
            if (_openedWaitTask != null && !_openedWaitTask.IsCompleted) return _openedWaitTask;
            EventHandler onOpened = (sender, args) =>
            {
                State = SoundPlayerState.Opened;
            };
            EventHandler<ExceptionEventArgs> onFailed = (sender, args) =>
            {
                State = SoundPlayerState.Failed;
            };
            _mediaPlayer.MediaOpened += onOpened;
            _mediaPlayer.MediaFailed += onFailed;
            // The poll returns false as soon as it sees Failed and true once it sees Opened; a
            // cancelled token ends the loop with whatever State then holds.
            _openedWaitTask = Task.Factory.StartNew(() =>
            {
                while (State != SoundPlayerState.Opened && !token.IsCancellationRequested)
                {
                    if (State == SoundPlayerState.Failed) return false;
                    Thread.Sleep(50);
                }
                return State == SoundPlayerState.Opened;
            }
            , token
            , TaskCreationOptions.None
            , TaskScheduler.Default
            ).ContinueWith(t =>
            {
                _mediaPlayer.MediaOpened -= onOpened;
                _mediaPlayer.MediaFailed -= onFailed;
                // A task cancelled before the poll starts has status Canceled, which reads as
                // false here instead of throwing to the awaiter.
                return t.Status == TaskStatus.RanToCompletion && t.Result;
            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            return _openedWaitTask;
        }

        private Task MediaEndedWaitTask(CancellationToken token)
        {
            if (_endedWaitTask != null && !_endedWaitTask.IsCompleted) return _endedWaitTask;
            var failedPosition = 0.0;
            // The fallback uses the movie duration only when the file has an audio track;
            // otherwise the length is 0 and no delay follows a failure.
            var timeLenth = _mediaInfo?.Tracks.FirstOrDefault(c => c.TrackType == MPEG4TrackType.Audio) == null
                ? 0
                : _mediaInfo.Duration.TotalMilliseconds;
            double totalLenth = timeLenth;
            EventHandler onEnded = (sender, args) =>
            {
                // Looping rewinds and keeps State at Playing, so the poll continues across repeats
                // and ends only on stop, failure or cancellation.
                if (Loop)
                {
                    _mediaPlayer.Position = TimeSpan.Zero;
                    State = SoundPlayerState.Playing;
                }
                else
                {
                    State = SoundPlayerState.Ended;
                }
            };
            EventHandler<ExceptionEventArgs> onFailed = (sender, args) =>
            {
                // Records how far playback got, so the task can wait out the rest of the track.
                failedPosition = _mediaPlayer.Position.TotalMilliseconds;
                State = SoundPlayerState.Failed;
            };
            _mediaPlayer.MediaEnded += onEnded;
            _mediaPlayer.MediaFailed += onFailed;
            _endedWaitTask = Task.Factory.StartNew(() =>
            {
                while (State != SoundPlayerState.Ended
                    && !token.IsCancellationRequested
                    && State != SoundPlayerState.Failed
                    && State != SoundPlayerState.Stopped)
                {
                    Thread.Sleep(50);
                }
                if (State == SoundPlayerState.Failed)
                {
                    // Sleeps through the rest of the track in 300 ms steps while State stays
                    // Failed. A 10,000 ms track failing at 4,000 ms sleeps 20 times; with 450 ms
                    // left it sleeps 300 ms, then 150 ms.
                    for (var lftTime = (int)(totalLenth - failedPosition);
                        lftTime > 0 && State == SoundPlayerState.Failed;
                        lftTime -= 300)
                    {
                        Thread.Sleep(lftTime >= 300 ? 300 : lftTime);
                    }
                }
            }
            , token
            , TaskCreationOptions.None
            , TaskScheduler.Default
            ).ContinueWith(t =>
            {
                // The handlers are removed on the captured context once the wait ends, so this
                // call's handlers do not stay attached to the player.
                _mediaPlayer.MediaEnded -= onEnded;
                _mediaPlayer.MediaFailed -= onFailed;
            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            return _endedWaitTask;
        }

        private Task MediaPausedWaitTask(CancellationToken token)
        {
            // Completes once State leaves Paused, as Play and Stop make it do, or when the token
            // is cancelled; unlike the other waits it hooks no events and has no continuation.
            if (_pausedWaitTask != null && !_pausedWaitTask.IsCompleted) return _pausedWaitTask;
            _pausedWaitTask = Task.Factory.StartNew(() =>
            {
                while (State == SoundPlayerState.Paused && !token.IsCancellationRequested)
                {
                    Thread.Sleep(50);
                }
            }
            , token
            , TaskCreationOptions.None
            , TaskScheduler.Default
            );
            return _pausedWaitTask;
        }
    }

}
