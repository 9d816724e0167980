/*
 * Spreads commands round-robin over 10 background threads, each owning its own
 * CancelableCommandQueue tied to one shared CancellationTokenSource. Each thread finds its queue
 * by Thread.CurrentThread in threadDict, waits on NewCommandWaitHandle, and runs the queue when
 * signalled. After Dispose cancels, ThrowIfCancellationRequested throws on the next signal and the
 * handler clears its queue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.Sync.Media
{
	public sealed class MediaQueue:IDisposable
	{
		struct OperatingPair
		{
			public Thread thread;
			public CommandQueue queue;
		}

		static int thread_Count = 10;

		private List<OperatingPair> operatingPairs = new List<OperatingPair>();
		private Dictionary<Thread, CommandQueue> threadDict = new Dictionary<Thread, CommandQueue>();
		public CancellationTokenSource CancelationSource { get; private set; }

		bool disposed = false;
		public MediaQueue()
		{
			CancelationSource = new CancellationTokenSource();

			for (int i = 0; i < thread_Count; i++)
			{
				OperatingPair pair = new OperatingPair();
				pair.queue = new CancelableCommandQueue(CancelationSource.Token);
				pair.thread = new System.Threading.Thread(ThreadHandler);
				// Registered before any thread starts, so the dictionary lookup in ThreadHandler
				// finds the entry; starting waits until all 10 pairs exist.
				threadDict.Add(pair.thread, pair.queue);
				operatingPairs.Add(pair);
				pair.thread.CurrentUICulture = CultureInfo.CurrentUICulture;
				pair.thread.IsBackground = true;
			}

			foreach (OperatingPair pair in operatingPairs)
			{
				pair.thread.Start();
			}
		}

		private async void ThreadHandler()
		{
			CommandQueue queue = this.threadDict[Thread.CurrentThread];
			try
			{
				var token = CancelationSource.Token;
				while (await queue.NewCommandWaitHandle.WaitOneAsync(token))
				{
					token.ThrowIfCancellationRequested();
					queue.Run();
				}
			}
			catch (OperationCanceledException)
			{
				queue.Clear();
			}
		}

		int nextQueue = 0;
		public void AddCommandToQueue(Microsoft.Practices.SmartClient.Library.Commands.ICommand command)
		{
			if (!disposed)
			{
				// nextQueue cycles through 0 to 9, so the 11th command lands on queue 0 again.
				operatingPairs[nextQueue].queue.Add(command);
				nextQueue++;
				if (nextQueue >= thread_Count)
				{
					nextQueue = 0;
				}
			}
		}

		public void ClearQueue()
		{
			foreach (OperatingPair pair in operatingPairs)
			{
				pair.queue.Clear();
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (!disposed)
			{
				// Cancelled before disposal, so threads that check the token afterwards see it
				// cancelled.
				CancelationSource.Cancel();
				CancelationSource?.Dispose();
				operatingPairs.Clear();
				threadDict.Clear();
				disposed = true;
			}
		}

		#endregion
	}
}
