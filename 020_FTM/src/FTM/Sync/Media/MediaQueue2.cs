/*
 * Holds pending media commands in a last-in, first-out stack and feeds them to a
 * CommandQueueProcessor whose worker limit follows a performance level. When API3ThrottleManager
 * raises Throttling with an end time, the processor is disposed and a 5-second timer starts. When
 * it raises Throttling with no end time, the timer stops, held throttled commands are pushed back,
 * and a processor one level lower starts. Stack and list access goes through _lockObject, since
 * worker threads call GetNextCommand and OnCommandFailed.
 */
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library.Commands;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using WebServiceProxies.SyncService;

namespace FTM.Sync.Media
{
	public class MediaQueue2 : ICommandQueue, IDisposable
	{
		/// <summary>
		/// SetupQueueProcessor maps these to worker limits: Low and MediumLow 2, Medium 5, Maximal
		/// 10.
		/// </summary>
		private enum MediaProcessorPerformance
		{
			Low,
			MediumLow,
			Medium,
			Maximal
		}

		private bool _disposed;
		private object _lockObject;

		private System.Timers.Timer _throttlingTimer;

		private Stack<ICommand> _commandStack;
		private List<ICommand> _throttledCommands;

		private CommandQueueProcessor _queueProcessor;
		private MediaProcessorPerformance ProcessorPerformance { get; set; }

		public int Count => _commandStack.Count;
		public CancellationTokenSource CancelationSource { get; private set; }

		public MediaQueue2()
		{
			_lockObject = new object();

			_throttlingTimer = new System.Timers.Timer();
			_throttlingTimer.Interval = 5000;
			_throttlingTimer.Elapsed += _throttlingTimer_Callback;
			_throttlingTimer.Enabled = false;

			_commandStack = new Stack<ICommand>();
			
			CancelationSource = new CancellationTokenSource();
			// The stack is still empty, so no workers start here; each later AddCommandToQueue
			// adds one through OnQueueUpdated, up to 10.
			SetupQueueProcessor(MediaProcessorPerformance.Maximal);
			
			API3ThrottleManager.Instance.Throttling += API3ThrottleManager_Throttling;
		}

		public void AddCommandToQueue(Microsoft.Practices.SmartClient.Library.Commands.ICommand command)
		{
			if (_disposed)
				return;

			lock (_lockObject)
			{
				_commandStack.Push(command);
			}

			_queueProcessor?.OnQueueUpdated();
		}

		public Microsoft.Practices.SmartClient.Library.Commands.ICommand GetNextCommand()
		{
			if (_disposed)
				return null;

			lock (_lockObject)
			{
				if (_commandStack.Count > 0)
					return _commandStack.Pop();
			}
			return null;
		}

		public void OnCommandFailed(ICommand cmd, Exception ex)
		{
			if (_disposed)
				return;

			// Only failures accepted by Is429TooManyRequestsError are kept for a later retry; any
			// other failed command is dropped here.
			if (!ex.Is429TooManyRequestsError())
				return;

			lock (_lockObject)
			{
				if (_throttledCommands == null)
					_throttledCommands = new List<ICommand>();
				_throttledCommands.Add(cmd);
			}
		}

		public void ClearQueue()
		{
			if (_disposed)
				return;

			lock (_lockObject)
			{
				if (_throttledCommands != null && _throttledCommands.Count > 0)
					_throttledCommands.Clear();

				if (_commandStack.Count < 1)
					return;

				_commandStack.Clear();
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (_disposed)
				return;

			_throttlingTimer.Elapsed -= _throttlingTimer_Callback;
			_throttlingTimer.Dispose();

			API3ThrottleManager.Instance.Throttling -= API3ThrottleManager_Throttling;

			_queueProcessor?.Dispose();
			CancelationSource.Cancel();

			_disposed = true;
		}

		#endregion

		/// <summary>
		/// A null level stops processing: with the field null, AddCommandToQueue skips
		/// OnQueueUpdated and commands just collect in the stack.
		/// </summary>
		private void SetupQueueProcessor(MediaProcessorPerformance? perf)
		{
			if (perf == null)
			{
				_queueProcessor?.Dispose();
				_queueProcessor = null;
				return;
			}

			_queueProcessor?.Dispose();
			CommandQueueProcessor cqp = null;

			switch (perf.Value)
			{
				case MediaProcessorPerformance.Low:
				case MediaProcessorPerformance.MediumLow:
					cqp = new CommandQueueProcessor(2, this, CancelationSource.Token);
					break;
				case MediaProcessorPerformance.Medium:
					cqp = new CommandQueueProcessor(5, this, CancelationSource.Token);
					break;
				case MediaProcessorPerformance.Maximal:
					cqp = new CommandQueueProcessor(10, this, CancelationSource.Token);
					break;
			}

			ProcessorPerformance = perf.Value;
			_queueProcessor = cqp;
		}

		private void API3ThrottleManager_Throttling(DateTime? throttlingEndTime)
		{
			if (!throttlingEndTime.HasValue)
			{
				_throttlingTimer.Enabled = false;
				OnAfterThrottlingPeriod();
				return;
			}

			if (_queueProcessor != null)
			{
				lock (_lockObject)
				{
					SetupQueueProcessor(null);
				}
			}

			if (!_throttlingTimer.Enabled)
				_throttlingTimer.Enabled = true;
		}

		private void _throttlingTimer_Callback(object sender, ElapsedEventArgs e)
		{
			TimeSpan timeLeft = TimeSpan.Zero;
			API3ThrottleManager.Instance.IsInThrottle(ref timeLeft);
		}

		private void OnAfterThrottlingPeriod()
		{
			// Each throttling period steps down one level: Maximal becomes Medium (10 to 5
			// workers), Medium becomes MediumLow, and anything else becomes Low, both giving 2.
			MediaProcessorPerformance perf = ProcessorPerformance switch
			{
				MediaProcessorPerformance.Medium => MediaProcessorPerformance.MediumLow,
				MediaProcessorPerformance.Maximal => MediaProcessorPerformance.Medium,
				_ => MediaProcessorPerformance.Low,
			};

			lock (_lockObject)
			{
				// re-add cmdlets that received a throttling error in the prior queue
				if (_throttledCommands != null)
				{
					// Pushed onto the stack, so these come out before older pending commands; the
					// processor created next starts min(limit, Count) workers over them.
					foreach (ICommand cmd in _throttledCommands)
					{
						_commandStack.Push(cmd);
					}
					_throttledCommands.Clear();
				}

				SetupQueueProcessor(perf);
			}
		}
	}
}
