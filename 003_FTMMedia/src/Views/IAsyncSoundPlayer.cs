/*
 * Sound player with asynchronous open, play, fragment play and pause, each taking a cancellation
 * token. Stop, close and volume fading are synchronous. State is a flags value, and PauseAwaiter
 * exposes an awaitable reset event.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.Media.Views
{
	public interface IAsyncSoundPlayer
	{
		SoundPlayerState State { get; }
		bool IsPlaying { get; }
		bool IsPaused { get; }
		bool Loop { get; set; }
		double Volume { get; set; }
		double VolumeCoef { get; set; }
		bool IgnoreSleepFails { get; set; }
		ITimelineVM Timeline { get; }

		void FadeVolume(double from, double to, int durationInMilliseconds);
		Task<bool> Open(string audioFilePath, CancellationToken token);
		void Close();
		Task Play(CancellationToken token);
		Task PlayFragment(double offset, double duration, CancellationToken token);
		void Stop();
		Task Pause(CancellationToken token);

		AwaitableManualResetEventSlim PauseAwaiter { get; }
	}
}
