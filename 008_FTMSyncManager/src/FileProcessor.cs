/*
 * Base class for uploads and downloads. It takes the service proxy from the SyncManager singleton
 * and throttles the progress reports it sends there.
 */
using System;
using WebServiceProxies.SyncService;

namespace FTM.Sync.Manager
{
	public class FileProcessor
	{
		private const double DefaultNotificationInterval = 10; // Notify every 10 seconds.

		protected ISyncServiceProxy syncService;
		protected SyncManager syncManager;
		protected DateTime lastUpdate;
		protected TimeSpan notificationInterval;

		protected FileProcessor()
		{
			syncManager = SyncManager.Instance;
			syncService = syncManager.Service;
			notificationInterval = TimeSpan.FromSeconds(DefaultNotificationInterval);
			lastUpdate = DateTime.Now;
		}

		protected void OnProgressChanged(long totalBytes, long changeBytes)
		{
			var interval = new TimeSpan(DateTime.Now.Ticks - lastUpdate.Ticks);
			// Reports when more than 10 seconds have passed since the last report, with the first
			// window starting at construction, or when the byte count reaches the total, e.g.
			// 10000 of 10000.
			if(interval.TotalSeconds > notificationInterval.TotalSeconds || totalBytes == changeBytes)
			{
				syncManager.OnProcessingChanged(totalBytes, changeBytes);
				lastUpdate = DateTime.Now;
			}
		}
	}
}
