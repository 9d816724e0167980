/*
 * Runs commands pulled from an ICommandQueue on a bounded number of thread-pool workers. The
 * constructor starts min(limit, queue.Count) workers, and OnQueueUpdated starts one more while the
 * running count is below the limit. Each worker keeps taking commands until GetNextCommand returns
 * null or the linked token is cancelled, hands each failure back through OnCommandFailed, and
 * decrements the count when it ends.
 */
using Microsoft.Practices.SmartClient.Library.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Sync.Media
{
	internal class CommandQueueProcessor : IDisposable
	{
		private bool _disposed;
		private int _taskCount;
		private readonly int _maxTaskCount;

		private ICommandQueue _commandQueue;
		private CancellationTokenSource _cts;

		public CommandQueueProcessor(int maxtaskCount, ICommandQueue queue, CancellationToken externalToken)
		{
			_maxTaskCount = maxtaskCount;
			_commandQueue = queue;
			// Linked so that workers stop when either the owner's token or this object's Dispose
			// cancels.
			_cts = CancellationTokenSource.CreateLinkedTokenSource(externalToken);

			if (queue.Count < 1)
			{
				_taskCount = 0;
				return;
			}

			_taskCount = Math.Min(_maxTaskCount, queue.Count);
			for (int idx = 0; idx < _taskCount; ++idx)
				RunCommandTask(_cts.Token);
		}

		public void Dispose()
		{
			if (_disposed)
				return;

			_cts?.Cancel();
			_cts = null;

			_commandQueue = null;

			_disposed = true;
		}

		public void OnQueueUpdated()
		{
			if (_disposed)
				return;

			if (_taskCount >= _maxTaskCount)
				return;

			Interlocked.Increment(ref _taskCount);
			RunCommandTask(_cts.Token);
		}

		private async void RunCommandTask(CancellationToken ct)
		{
			try
			{
				await Task.Run(() =>
				{
					while (!ct.IsCancellationRequested)
					{
						// Read once into a local, so after Dispose nulls the field the loop ends
						// through the null check.
						var queue = _commandQueue;
						var cmd = queue?.GetNextCommand();
						if (cmd == null)
							return;

						try
						{
							cmd.Execute();
						}
						catch (Exception ex)
						{
							queue.OnCommandFailed(cmd, ex);
						}
					}
				}, ct);
			}
			catch { }
			finally
			{
				Interlocked.Decrement(ref _taskCount);
			}
		}
	}
}
