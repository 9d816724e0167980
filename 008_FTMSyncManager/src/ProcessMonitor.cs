/*
 * Polls the sync service for a sync id until the process finishes. It raises SyncStatusUpdated for
 * each unfinished status and sleeps between polls, five seconds by default.
 */
using System;
using System.Threading;
using FTM.Services;
using FTM.Shared;
using FTM.Sync.Shared;

namespace FTM.Sync.Manager
{
	/// <summary>
	/// Monitors a background process (Import, Export, Upload).
	/// </summary>
	public class ProcessMonitor
	{
		private const int MonitorDelay = 5000; // 5 seconds
		private WebServiceProxies.SyncService.ISyncServiceProxy syncService;
		private int monitorDelay;

		public event EventHandler<EventArgs<SyncStatus>> SyncStatusUpdated;

		public ProcessMonitor()
			: this(MonitorDelay)
		{
		}

		public ProcessMonitor(int delay)
		{
			syncService = SyncManager.Instance.Service;
			monitorDelay = delay;
		}

		public SyncStatus MonitorStatus(Guid syncId)
		{
			try
			{
				SyncStatus status = null;
				do
				{
					// Makes up to three calls per poll, pausing 10 and then 60 seconds before
					// logging each retry; the third failure escapes and is wrapped as an Unknown
					// ProcessingException.
					for (var i = 0; i < 3; i++)
					{
						try
						{
							status = syncService.CheckSyncStatus(syncId);
							break;
						}
						catch (Exception ex)
						{
							if (i == 2)
							{
								throw ex;
							}
							if (i == 0)
							{
								Thread.Sleep(10 * 1000);
							}
							else if (i > 0)
							{
								Thread.Sleep(60 * 1000);
							}
							SyncLog.AddLogEntry("CheckSyncStatus failed. Re-try#: " + (i + 1));
						}
					}

					if (status.State == SyncState.Aborted)
					{
						// An aborted process ends monitoring with its error details, and because
						// this is a ProcessingException it passes the outer catch unchanged.
						throw new ProcessingException(ServiceType.Processing, status.ErrorDetails);
					}

					if (status.State != SyncState.Finished)
					{
						// Raised with a null sender, and never for the finished status, which is
						// returned instead.
						if (SyncStatusUpdated != null) SyncStatusUpdated(null, new EventArgs<SyncStatus>(status));

						Thread.Sleep(monitorDelay);
					}
				} while (status.State != SyncState.Finished);

				return status;
			}
			catch(Exception ex)
			{
				if(ex is ProcessingException)
					throw;
				throw new ProcessingException(ServiceType.Unknown, ex);
			}
		}
	}
}
