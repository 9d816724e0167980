/*
 * Lifecycle states and an asynchronous contract for a sound player. Opening a URI yields a success
 * flag, playing and pausing return tasks and take a cancellation token, stopping and closing are
 * synchronous, and PausedWaitTask exposes a further task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MPEG4;

namespace FTM.Media.Views
{
    public enum SoundPlayerState
    {
        JustCreated,
        Opening,
        Opened,
        Playing,
        Paused,
        Stopped,
        Ended,
        Closed,
        Failed
    }

    /// <summary>
    /// defines the interface to operate the SoundPlayerItem WPF control asynchronously
    /// </summary>
    public interface IAsyncSoundPlayer
    {
        SoundPlayerState State { get; }

        MPEG4MovieInfo MediaInfo { get; }

        bool IsPlaying { get; }

        bool IsPaused { get; }

        bool Loop { get; set; }

        double Volume { get; set; }

        Task<bool> Open(Uri source, CancellationToken token);

        void Close();

        Task Play(CancellationToken token);

        void Stop();

        Task Pause(CancellationToken token);

        Task PausedWaitTask { get; } 
    }
}
