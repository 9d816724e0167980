/*
 * Plays audio files through a WPF MediaPlayer and exposes each phase as a task: Open finishes when
 * the player reports opened or failed, Play and PlayFragment when playback ends, and Pause when
 * the pause is left. End of playback is judged by a Stopwatch measured against the track length,
 * so a file that failed to open still runs a timed play cycle and the timeline still moves. The
 * open and pause waits are endless delays, ended by cancelling their CancellationTokenSource
 * fields from a media event, the State setter, Close or the caller's token. Open prepares the file
 * and resets the clock before Play or PlayFragment starts a cycle.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Practices.SmartClient.Library;
using MPEG4;

namespace FTM.Media.Views
{
    /// <summary>
    ///     Реализация асинхронного плеера аудио-файлов.
    /// </summary>
    public class AsyncMediaPlayer : Animatable, IAsyncSoundPlayer
    {
        #region Члены

        /// <summary>
        ///     Плеер WPF, проигрывающий аудио-файлы.
        /// </summary>
        private readonly MediaPlayer _mediaPlayer;

        /// <summary>
        ///     Свойство аудио-файла.
        /// </summary>
        private MPEG4MovieInfo _mediaInfo;

        // ReSharper disable InconsistentNaming
        private Task _pausedWaitTask;

        private Task _playWaitTask;
        // ReSharper restore InconsistentNaming

        private Task<bool> _openedWaitTask;

        private Task _updateTimelineTask;

        /// <summary>
        /// Reused by every FadeVolume call; starting it again on VolumeProperty replaces any fade
        /// still running.
        /// </summary>
        private readonly DoubleAnimation _volumeAnimation;

        /// <summary>
        /// Cancelling this source is what ends the open wait: OnMediaPlayerOpened,
        /// OnMediaPlayerFailed, a newer Open, Close or the caller's token do it.
        /// </summary>
        private CancellationTokenSource _openWaitCts;

        /// <summary>
        /// Cancelled to end the current pause wait, by the State setter once State leaves Paused,
        /// by a newer Pause, by Close or by the caller's token.
        /// </summary>
        private CancellationTokenSource _pauseWaitCts;

        /// <summary>
        /// Shared by the timeline update loop and the stopwatch end check of the current play
        /// cycle; cancelling it ends both, and the play continuation then clears it.
        /// </summary>
        private CancellationTokenSource _playWaitCts;

        /// <summary>
        /// Holds a flag combination such as Playing | Failed, so checks use HasFlag or masks; only
        /// the open result compares for exactly Opened.
        /// </summary>
        private SoundPlayerState _state;

        /// <summary>
        /// The playing clock: started by Play, stopped by Pause, reset by Open, Stop and Close.
        /// Timeline position and end of playback are read from it, not from the MediaPlayer.
        /// </summary>
        private readonly Stopwatch _fakePlayingStopwatch;

        #endregion

        #region Свойства

        /// <summary>
        ///     Получить текущее состояние плеера.
        /// </summary>
        public SoundPlayerState State
        {
            // ReSharper disable InconsistentNaming
            get { return _state; }

            // ReSharper restore InconsistentNaming

            private set
            {
                _state = value;
                // Any state without Paused ends a pending pause wait, whose continuation then sets
                // PauseAwaiter; the null-conditional skips this when no pause was started.
                if ((_state & SoundPlayerState.Paused) != SoundPlayerState.Paused)
                    if (!_pauseWaitCts?.IsCancellationRequested ?? true)
                        _pauseWaitCts?.Cancel();

                // Every state containing Opened, including Opened | Failed, pushes the current
                // stopwatch position to the timeline.
                if ((_state & SoundPlayerState.Opened) == SoundPlayerState.Opened)
                    UpdateTimeline();

                // The timeline is shown while playing or paused, so Playing | Failed keeps it
                // visible and Stopped or Ended hides it.
                Timeline.IsVisible =
                    ((_state & SoundPlayerState.Playing) == SoundPlayerState.Playing) ||
                    ((_state & SoundPlayerState.Paused) == SoundPlayerState.Paused);
            }
        }

        /// <summary>
        ///     Получить значение, определяющее, проигрывается ли в данный момент композиция.
        /// </summary>
        public bool IsPlaying => (State & SoundPlayerState.Playing) == SoundPlayerState.Playing;

        /// <summary>
        ///     Получить значение, определяющее, проигрывание ли приостановлено.
        /// </summary>
        public bool IsPaused => (State & SoundPlayerState.Paused) == SoundPlayerState.Paused;

        /// <summary>
        ///     Получить/установить значение, определяющее, следует ли воспроизводить композицию циклически.
        /// </summary>
        public bool Loop { get; set; }

        /// <summary>
        ///     Ветка времени для прослушиваемой композиции.
        /// </summary>
        public ITimelineVM Timeline { get; }

        /// <summary>
        /// When true, a media failure whose HRESULT equals the one constant checked in
        /// OnMediaFailed is ignored and the play cycle goes on unchanged.
        /// </summary>
        public bool IgnoreSleepFails { get; set; }

        // ReSharper disable InconsistentNaming
        public Task PausedWaitTask => _pausedWaitTask;

        /// <summary>
        /// The play wait of the current cycle; it becomes null once that cycle's continuation has
        /// cleaned up, or when Open starts a new file.
        /// </summary>
        public Task PlayWaitTask => _playWaitTask;

        // ReSharper restore InconsistentNaming

        /// <summary>
        ///     Получить событие, сбрасываемое при <see cref="Pause"/> и устанавливаемое по окончании паузы.
        /// </summary>
        public AwaitableManualResetEventSlim PauseAwaiter { get; } = new AwaitableManualResetEventSlim(true);

        /// <summary>
        ///     Свойство зависимости громкости проигрываемого аудио-файла.
        /// </summary>
        public static readonly DependencyProperty VolumeProperty =
            DependencyProperty.Register(
                "Volume",
                typeof(double),
                typeof(AsyncMediaPlayer),
                new PropertyMetadata(OnVolumeChanged));

        /// <summary>
        ///     Получить/установить громкость проигрываемого саудтрека.
        /// </summary>
        public double Volume
        {
            // Returns the player's own volume, which already includes VolumeCoef: with VolumeCoef
            // 0.5, setting 0.8 stores 0.4 and reading gives 0.4.
            get => _mediaPlayer.Volume;

            // Every set, including each animation step forwarded by OnVolumeChanged, is scaled by
            // VolumeCoef as it is at that moment.
            set => _mediaPlayer.Volume = value * VolumeCoef;
        }

        /// <summary>
        /// Коэффициент, на который умножается устанавливаемая громкость воспроизведения композиций.
        /// 
        /// Все операции с громкостью (например, <see cref="FadeVolume"/>) производятся относительно координат,
        /// пересчитанных через этот коэффициент.
        /// </summary>
        public double VolumeCoef { get; set; } = 1.0d;

        #endregion

        #region Конструкторы

        /// <summary>
        /// The MediaPlayer is created on the constructing thread, whose dispatcher UpdateTimeline
        /// marshals to.
        /// </summary>
        public AsyncMediaPlayer()
        {
            _mediaPlayer = new MediaPlayer();
            _volumeAnimation = new DoubleAnimation();
            _fakePlayingStopwatch = new Stopwatch();
            Timeline = new TimelineVM();
        }

        #endregion

        #region Открытые методы

        /// <summary>
        ///     Выполнить анимацию плавного затухания/нарастания громкости для указанного проигрываения аудио-файла.
        /// </summary>
        /// <param name="from">
        ///     Начальное значение громкости(0-1).
        /// </param>
        /// <param name="to">
        ///     Конечное значение громкости(0-1).
        /// </param>
        /// <param name="durationInMilliseconds">
        ///     Длительность анимации.
        /// </param>
        public void FadeVolume(double from, double to, int durationInMilliseconds)
        {
            // from and to are in unscaled Volume units; each animated value passes through
            // OnVolumeChanged and is multiplied by VolumeCoef, so fading 0 to 1 with VolumeCoef
            // 0.5 ends at player volume 0.5.
            Duration duration = new Duration(TimeSpan.FromMilliseconds(durationInMilliseconds));

            _volumeAnimation.From = from;
            _volumeAnimation.To = to;
            _volumeAnimation.Duration = duration;

            // ReSharper disable once PossibleNullReferenceException
            BeginAnimation(VolumeProperty, _volumeAnimation);
        }

        /// <summary>
        ///     Открыть ресурс для его дальнейшего проигрывания.
        /// </summary>
        /// <param name="audioFilePath">
        ///     Абсолютный путь для проигрываемого ресурса.
        /// </param>
        /// <param name="token">
        ///     Токен отмены ожидания открытия.
        /// </param>
        /// <returns>
        ///     Задача ожидания открытия файла.
        ///     Результат <c>true</c> - файл открыт и готов к проигрыванию, <c>false</c> - файл открыт, однако не готов.
        /// </returns>
        public Task<bool> Open(string audioFilePath, CancellationToken token)
        {
            // Opening lacks Paused, so the setter also ends any pause wait left over from the
            // previous file.
            State = SoundPlayerState.Opening;

            // Отменить задачу предыдущего ожидания откртия файла.
            _openWaitCts?.Cancel();
            _openWaitCts?.Dispose();
            _openWaitCts = new CancellationTokenSource();

            // Links the caller's token to this open's source; the registration is disposed in the
            // continuation once the wait finishes.
            CancellationTokenRegistration reg = token.Register(() =>
            {
                _openWaitCts?.Cancel();
            });

            // Открыть файл для проигрывания.
            _mediaInfo = null;
            // If ReadMovieInfo throws, _mediaInfo stays null, and the play length later falls back
            // to the MediaPlayer's NaturalDuration or to zero.
            try
            {
                _mediaInfo = MPEG4MovieInfo.ReadMovieInfo(audioFilePath);
            }
            catch (ArgumentException)
            {
            }
            catch (Exception)
            {
            }

            // The path must be absolute; with UriKind.Absolute a relative path makes the Uri
            // constructor throw UriFormatException.
            Uri audioFileUri = new Uri(audioFilePath, UriKind.Absolute);
            _mediaPlayer.Open(audioFileUri);

            // The clock restarts from zero for the new file, so timeline position and end
            // detection both begin at 0.
            _fakePlayingStopwatch.Reset();

            // Only finished tasks are disposed, because Task.Dispose throws on a task that has not
            // completed; a running one is just dropped.
            if (_playWaitTask?.Status == TaskStatus.RanToCompletion ||
                _playWaitTask?.Status == TaskStatus.Faulted ||
                _playWaitTask?.Status == TaskStatus.Canceled)
            {
                _playWaitTask.Dispose();
            }
            // Clearing the field keeps MediaPlayedWaitTask from handing back a still-pending wait
            // of the previous file.
            _playWaitTask = null;

            if (_pausedWaitTask?.Status == TaskStatus.RanToCompletion ||
                _pausedWaitTask?.Status == TaskStatus.Faulted ||
                _pausedWaitTask?.Status == TaskStatus.Canceled)
            {
                _pausedWaitTask.Dispose();
            }
            _pausedWaitTask = null;

            // Cleared first so MediaOpenedWaitTask builds a new wait instead of returning the
            // previous, possibly still pending one.
            _openedWaitTask = null;
            _openedWaitTask = MediaOpenedWaitTask(_openWaitCts.Token)
                .ContinueWith(t =>
                    {
                        reg.Dispose();
                        // A fault of the inner continuation is rethrown as an AggregateException,
                        // faulting the returned task.
                        if (t.IsFaulted)
                            throw t.Exception;

                        // True only when State was exactly Opened; Opened | Failed, or a caller
                        // cancellation while still Opening, give false.
                        return !t.IsCanceled && t.Result;
                    },
                    CancellationToken.None);

            return _openedWaitTask;
        }

        /// <summary>
        ///     Закрыть открытый ресурс.
        /// </summary>
        public void Close()
        {
            // Если предыдущий цикл еще не закончился, закрыть его.
            _openWaitCts?.Cancel();
            _openWaitCts?.Dispose();
            _openWaitCts = null;

            // All three sources are cancelled before the player closes, so any pending open, play
            // and pause waits finish and their continuations run their cleanup.
            _playWaitCts?.Cancel();
            _playWaitCts?.Dispose();
            _playWaitCts = null;

            _pauseWaitCts?.Cancel();
            _pauseWaitCts?.Dispose();
            _pauseWaitCts = null;

            _mediaPlayer.Close();
            _mediaInfo = null;

            _fakePlayingStopwatch.Reset();
            State = SoundPlayerState.Closed;
        }

        /// <summary>
        ///     Проиграть открытую аудио-запись.
        /// </summary>
        /// <returns>
        ///     Задача ожидания окончания проигрывания.
        /// </returns>
        public Task Play(CancellationToken token)
        {
            // A paused cycle is resumed and keeps its existing play wait instead of starting a new
            // one.
            if (State.HasFlag(SoundPlayerState.Paused))
                return ResumePlaying();

            // A Failed flag left by a failed open is carried into Playing; MediaPlayedWaitTask
            // reads it to choose the stopwatch-only path.
            if (!State.HasFlag(SoundPlayerState.Failed))
                State = SoundPlayerState.Playing;
            else
                State = SoundPlayerState.Playing | SoundPlayerState.Failed;

            _playWaitTask = MediaPlayedWaitTask(token);

            _mediaPlayer.Play();
            // The clock continues from the time kept by a Pause, or from zero after Open, Stop or
            // Close.
            _fakePlayingStopwatch.Start();

            return _playWaitTask;
        }

        /// <summary>
        ///     Восстановить проигрывание, если до этого его <see cref="Pause"/> приостановил.
        /// </summary>
        /// <returns>
        ///     Задача ожидания окончания проигрывания.
        /// </returns>
        private Task ResumePlaying()
        {
            // Same Failed-preserving transition as Play; the clock resumes from where Pause
            // stopped it.
            if (!State.HasFlag(SoundPlayerState.Failed))
                State = SoundPlayerState.Playing;
            else
                State = SoundPlayerState.Playing | SoundPlayerState.Failed;

            _mediaPlayer.Play();
            _fakePlayingStopwatch.Start();

            // Returns the wait created before the pause, which is null if that cycle has already
            // finished.
            return _playWaitTask;
        }

        /// <summary>
        ///     Проиграть открытую аудио-запись.
        /// </summary>
        /// <param name="offsetInMilliseconds">
        ///     Смещение начала проигрывания.
        /// </param>
        /// <param name="durationInMilliseconds">
        ///     Продолжительность проигрывания.
        /// </param>
        /// <returns>
        ///     Задача ожидания окончания проигрывания.
        /// </returns>
        public Task PlayFragment(double offsetInMilliseconds, double durationInMilliseconds, CancellationToken token)
        {
            if (!State.HasFlag(SoundPlayerState.Failed))
                State = SoundPlayerState.Playing;
            else
                State = SoundPlayerState.Playing | SoundPlayerState.Failed;

            // The explicit duration becomes the play length, so the cycle ends once the clock
            // reaches durationInMilliseconds whatever the file's length; with offset 5000 the
            // player starts 5 seconds into the file.
            _playWaitTask = MediaPlayedWaitTask(token, durationInMilliseconds);

            _mediaPlayer.Position = TimeSpan.FromMilliseconds(offsetInMilliseconds);
            _mediaPlayer.Play();
            _fakePlayingStopwatch.Start();

            return _playWaitTask;
        }

        /// <summary>
        ///     Остановить воспроизведение/проигрывание.
        /// </summary>
        public void Stop()
        {
            _mediaPlayer.Stop();
            // Stopwatch.Reset also stops the clock, so the timeline shows zero on its next update.
            _fakePlayingStopwatch.Reset();
            if (!State.HasFlag(SoundPlayerState.Failed))
                State = SoundPlayerState.Stopped;
            else
                State = SoundPlayerState.Stopped | SoundPlayerState.Failed;
        }


        /// <summary>
        ///     Приостановить воспроизведение/проигрывание.
        /// </summary>
        public Task Pause(CancellationToken token)
        {
            _mediaPlayer.Pause();
            // Stopping without resetting keeps the elapsed time, so a later Play resumes the
            // count.
            _fakePlayingStopwatch.Stop();

            // Paused is set before the old pause source is replaced, so the setter leaves it alone
            // and the explicit cancel below ends it.
            if (!State.HasFlag(SoundPlayerState.Failed))
                State = SoundPlayerState.Paused;
            else
                State = SoundPlayerState.Paused | SoundPlayerState.Failed;

            // Отменить задачу предыдущего ожидания паузы.
            _pauseWaitCts?.Cancel();
            _pauseWaitCts?.Dispose();
            _pauseWaitCts = new CancellationTokenSource();

            // The caller's token ends this pause wait as well; the registration is released in the
            // continuation.
            CancellationTokenRegistration reg = token.Register(() =>
            {
                _pauseWaitCts?.Cancel();
            });

            // The field first holds the task made in MediaPausedWaitTask and is then replaced by
            // this continuation, which is what PausedWaitTask exposes.
            _pausedWaitTask = MediaPausedWaitTask(_pauseWaitCts.Token)
                .ContinueWith(t =>
                    {
                        reg.Dispose();
                    },
                    CancellationToken.None);

            return PausedWaitTask;
        }

        #endregion

        #region Закрытые методы

        /// <summary>
        ///     Асинхронно обновлять ветку времени проигрывания.
        /// </summary>
        /// <param name="token">
        ///     Токен операции.
        /// </param>
        /// <returns>
        ///     Задача обновления ветки времени проигрывания.
        /// </returns>
        private Task GetUpdateTimelineTask(CancellationToken token)
        {
            // Runs on the current synchronization context, so it must be called where one exists,
            // such as the UI thread; FromCurrentSynchronizationContext throws otherwise. Because
            // the delegate is async, the returned task completes at its first await while the loop
            // runs until the token is cancelled.
            return Task.Factory.StartNew(
                async () =>
                {
                    UpdateTimeline();
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            // Updates every 250 ms; a cancellation during the delay triggers one
                            // last update so the final clock position is shown.
                            await Task.Delay(250, token);
                            UpdateTimeline();
                        }
                        catch (OperationCanceledException)
                        {
                            UpdateTimeline();
                            break;
                        }
                    }
                },
                token,
                TaskCreationOptions.None,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void UpdateTimeline()
        {
            // The timeline is written on the MediaPlayer's dispatcher; calls from other threads
            // are forwarded synchronously with Invoke.
            if (!_mediaPlayer.CheckAccess())
            {
                _mediaPlayer.Dispatcher.Invoke(() =>
                {
                    UpdateTimeline();
                });
                return;
            }

            // Position comes from the stopwatch, not from the MediaPlayer, so it still advances
            // after the media failed.
            Timeline.Position = _fakePlayingStopwatch.Elapsed;
        }

        /// <summary>
        ///     Создать задачу ожидания открытия файла.
        /// </summary>
        private Task<bool> MediaOpenedWaitTask(CancellationToken token)
        {
            // A wait that is still pending here is returned as is.
            if (_openedWaitTask != null &&
                !_openedWaitTask.IsCompleted)
            {
                return _openedWaitTask;
            }

            // Attached for each new wait and detached again in its continuation, however the wait
            // ends.
            _mediaPlayer.MediaOpened += OnMediaPlayerOpened;
            _mediaPlayer.MediaFailed += OnMediaPlayerFailed;

            // Task.Delay(-1) never completes on its own; only cancelling the token ends it, and
            // the continuation runs in every case because it has no continuation options.
            _openedWaitTask =
                Task.Delay(-1, token).ContinueWith(t =>
                {
                    _mediaPlayer.MediaOpened -= OnMediaPlayerOpened;
                    _mediaPlayer.MediaFailed -= OnMediaPlayerFailed;

                    return State == SoundPlayerState.Opened;
                },
                CancellationToken.None,
                TaskContinuationOptions.None,
                TaskScheduler.FromCurrentSynchronizationContext());

            return _openedWaitTask;
        }

        /// <summary>
        ///     Создать задачу ожидания окончания проигрывания.
        /// </summary>
        private Task MediaPlayedWaitTask(CancellationToken token, double durationInMilliseconds = double.NaN)
        {
            // A play wait still pending is returned unchanged, so a second Play during a running
            // cycle adds no handlers or loops.
            if (_playWaitTask != null && !_playWaitTask.IsCompleted)
            {
                return _playWaitTask;
            }

            // failedPosition is filled in by OnMediaFailed. The length below is chosen in order:
            // an explicit fragment duration; the MPEG-4 duration when _mediaInfo has an audio
            // track; else NaturalDuration if the player knows it; else 0. PlayFragment with 3000
            // gives 3000, and an unreadable header before the player knows the duration gives 0.
            double failedPosition = 0;

            // Узнать общее время проигрывания.
            double totalLengthInMilliseconds = !double.IsNaN(durationInMilliseconds)
                ? durationInMilliseconds
                : _mediaInfo?.Tracks.FirstOrDefault(b => b.TrackType == MPEG4TrackType.Audio) == null
                    ? _mediaPlayer.NaturalDuration.HasTimeSpan
                        ? _mediaPlayer.NaturalDuration.TimeSpan.TotalMilliseconds
                        : 0
                    : _mediaInfo.Duration.TotalMilliseconds;

            // Метод-обработчик события, когда проигрывание файла подошло к концу.
            // Позволяет повторить проигрывание файла по новой.
            void OnMediaEnded(object sender, EventArgs args)
            {
                // With Loop the player rewinds and stays in Playing, keeping Failed; the stopwatch
                // check restarts its own clock separately when it reaches the length.
                if (Loop)
                {
                    _mediaPlayer.Position = TimeSpan.Zero;
                    if (!State.HasFlag(SoundPlayerState.Failed))
                        State = SoundPlayerState.Playing;
                    else
                        State = SoundPlayerState.Playing | SoundPlayerState.Failed;
                }
                else
                {
                    if (!State.HasFlag(SoundPlayerState.Failed))
                        State = SoundPlayerState.Ended;
                    else
                        State = SoundPlayerState.Ended | SoundPlayerState.Failed;

                    // Остановить цикл Update'ов.
                    CancellationTokenSource playCts = Interlocked.Exchange(ref _playWaitCts, null);
                    // Taking the source out with Interlocked.Exchange means only one of the end
                    // paths, here or in the stopwatch check, cancels and disposes it; cancelling
                    // ends the update loop and the stopwatch check, which completes the play wait.
                    playCts?.Cancel();
                    playCts?.Dispose();
                }
            }

            // Метод-обработчик события возникновения ошибки при проигрывании файла.
            async void OnMediaFailed(object sender, ExceptionEventArgs args)
            {
                // With IgnoreSleepFails set, a failure carrying this one HRESULT returns here
                // without touching State or the play source.
                if (IgnoreSleepFails)
                {
                    int mediaFoundationErrorCode = args.ErrorException.HResult;
                    if ((uint)mediaFoundationErrorCode == 0x8898050C)
                    {
                        return;
                    }
                }

                // From here the cycle runs in failed mode and waits out the rest of the track: a
                // total of 10000 ms and a failure at 4000 ms give a 6000 ms wait before the play
                // source is cancelled.
                failedPosition = _mediaPlayer.Position.TotalMilliseconds;
                State = SoundPlayerState.Playing | SoundPlayerState.Failed;

                // Подождать примерное время, которое оставалось для проигрывания.
                int remainedDelay = (int)(totalLengthInMilliseconds - failedPosition);
                // A failure at or past the end gives a delay of zero or less, and the source is
                // cancelled at once.
                if (remainedDelay > 0)
                {
                    try
                    {
                        // If the play source is cancelled first, for example by the stopwatch
                        // check reaching the end, the delay is cut short and the exception
                        // swallowed.
                        await Task.Delay(remainedDelay, _playWaitCts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }

                // Остановить цикл Update'ов.
                _playWaitCts?.Cancel();
                _playWaitCts?.Dispose();
                _playWaitCts = null;
            }

            // Метод-обработчик отмены запроса на проигрывание.
            void OnCancellationRequested()
            {
                // Forwards the caller's cancellation to the shared play source, which ends both
                // loops and so the play wait.
                _playWaitCts?.Cancel();
            }

            try
            {
                // The timeline length uses the same value as the end check, for example 0 when no
                // length is known.
                Timeline.Duration = TimeSpan.FromMilliseconds(totalLengthInMilliseconds);
                // An existing source is reused unless already cancelled; a cancelled one is
                // replaced so the new loops do not stop at once.
                if (_playWaitCts == null)
                {
                    _playWaitCts = new CancellationTokenSource();
                }
                if (_playWaitCts.IsCancellationRequested)
                {
                    _playWaitCts.Dispose();
                    _playWaitCts = new CancellationTokenSource();
                }

                CancellationTokenRegistration reg = token.Register(OnCancellationRequested);

                // The update loop and the stopwatch check share this source's token, so one cancel
                // ends both.
                _updateTimelineTask = GetUpdateTimelineTask(_playWaitCts.Token);
                // After a failed open no media events are subscribed; only the clock decides the
                // end, and since no explicit length is passed it uses the MPEG-4 duration or zero.
                if (State.HasFlag(SoundPlayerState.Failed))
                {
                    _playWaitTask = GetStopwatchPlayingTask(_playWaitCts.Token);
                }
                else
                {
                    _mediaPlayer.MediaEnded += OnMediaEnded;
                    _mediaPlayer.MediaFailed += OnMediaFailed;
                    _playWaitTask = GetStopwatchPlayingTask(_playWaitCts.Token, totalLengthInMilliseconds);
                }

                // This continuation is the task callers receive; once the stopwatch check finishes
                // for any reason it runs on the UI context, stops the player, detaches the
                // handlers and clears the cycle's fields so a later Play starts fresh.
                _playWaitTask = _playWaitTask.ContinueWith(t =>
                    {
                        _mediaPlayer.Stop();

                        _mediaPlayer.MediaEnded -= OnMediaEnded;
                        _mediaPlayer.MediaFailed -= OnMediaFailed;

                        _playWaitTask = null;
                        _playWaitCts?.Cancel();
                        _playWaitCts?.Dispose();
                        _playWaitCts = null;

                        reg.Dispose();

                        _updateTimelineTask?.Dispose();
                        _updateTimelineTask = null;
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (OperationCanceledException)
            {
            }

            return _playWaitTask;
        }

        /// <summary>
        /// Polls every 100 ms and ends the cycle when the clock reaches the length: the explicit
        /// duration if given, otherwise the MPEG-4 duration or zero, read again on each pass.
        /// </summary>
        private Task GetStopwatchPlayingTask(CancellationToken token, double durationInMilliseconds = double.NaN)
        {
            async Task Check()
            {
                while (!token.IsCancellationRequested)
                {
                    TimeSpan elapsed = _fakePlayingStopwatch.Elapsed;
                    TimeSpan duration = !double.IsNaN(durationInMilliseconds)
                        ? TimeSpan.FromMilliseconds(durationInMilliseconds)
                        : _mediaInfo?.Duration ?? TimeSpan.Zero;

                    // Достигнут ли конец композиции?
                    if (elapsed >= duration)
                    {
                        // With a length of 0 this fires on the first pass: without Loop the cycle
                        // ends at once, with Loop the clock restarts every 100 ms.
                        if (Loop)
                        {
                            _fakePlayingStopwatch.Restart();
                            if (!State.HasFlag(SoundPlayerState.Failed))
                                State = SoundPlayerState.Playing;
                            else
                                State = SoundPlayerState.Playing | SoundPlayerState.Failed;
                        }
                        else
                        {
                            if (!State.HasFlag(SoundPlayerState.Failed))
                                State = SoundPlayerState.Ended;
                            else
                                State = SoundPlayerState.Ended | SoundPlayerState.Failed;
                            _fakePlayingStopwatch.Stop();

                            CancellationTokenSource playCts = Interlocked.Exchange(ref _playWaitCts, null);
                            playCts?.Cancel();
                            playCts?.Dispose();

                            break;
                        }
                    }
                    try
                    {
                        await Task.Delay(100, token);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            }

            // Task.Run unwraps the async function, so the returned task completes when Check
            // exits; a token already cancelled leaves it cancelled without running Check.
            return Task.Run(Check, token);
        }

        /// <summary>
        ///     Создать задачу ожидания прерывания проигрывания.
        /// </summary>
        private Task MediaPausedWaitTask(CancellationToken token)
        {
            // Anything awaiting PauseAwaiter blocks from here until the continuation sets it
            // again.
            PauseAwaiter.Reset();

            // The continuation runs however the delay is cancelled, and sets PauseAwaiter
            // again unless a newer pause has begun.
            CancellationTokenSource pauseCts = _pauseWaitCts;
            _pausedWaitTask = Task.Delay(-1, token).ContinueWith(task =>
                {
                    // If the field still holds this pause's source, it is cleared and disposed
                    // here; if the field is null, as after Close, the awaiter is simply set.
                    CancellationTokenSource current = Interlocked.CompareExchange(ref _pauseWaitCts, null, pauseCts);
                    if (current == pauseCts)
                        pauseCts?.Dispose();
                    else if (current != null)
                        return;
                    PauseAwaiter.Set();
                },
                CancellationToken.None);

            return _pausedWaitTask;
        }

        /// <inheritdoc />
        protected override Freezable CreateInstanceCore()
        {
            // Returns a new player with its own MediaPlayer, clock and timeline.
            return new AsyncMediaPlayer();
        }

        #endregion

        #region Закрытые обработчики событий
        // ReSharper disable InconsistentNaming

        /// <summary>
        ///     Проигрываемый файл был успешно открыт для проигрывания.
        /// </summary>
        private void OnMediaPlayerOpened(object sender, EventArgs args)
        {
            // Opened makes the setter update the timeline; cancelling the source ends the open
            // wait, whose continuation reports true because State is exactly Opened.
            State = SoundPlayerState.Opened;

            _openWaitCts.Cancel();
            _openWaitCts.Dispose();
            _openWaitCts = null;
        }

        /// <summary>
        ///     Не получилось открыть проигрываемый файл для воспроизведения.
        /// </summary>
        private void OnMediaPlayerFailed(object sender, ExceptionEventArgs args)
        {
            // Opened | Failed still ends the open wait, but its result is false, and the Failed
            // flag carries into the next Play.
            State = SoundPlayerState.Opened | SoundPlayerState.Failed;

            _openWaitCts.Cancel();
            _openWaitCts.Dispose();
            _openWaitCts = null;
        }

        /// <summary>
        ///     Метод-обработчик изменения значения громкости проигрываемого саундтрека.
        /// </summary>
        /// <param name="obj">
        ///     Обхект, у которого произошли изменения.
        /// </param>
        /// <param name="args">
        ///     Аргументы, ассоциированные с событием.
        /// </param>
        private static void OnVolumeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Only a double set on an AsyncMediaPlayer is forwarded; any other change is ignored.
            if (!(obj is AsyncMediaPlayer el)) return;
            if (!(args.NewValue is double dv)) return;
            // Each value written to VolumeProperty, animated or set directly, reaches the player
            // through the Volume setter and so is scaled by VolumeCoef.
            el.Volume = dv;
        }

        // ReSharper restore InconsistentNaming
        #endregion
    }
}
