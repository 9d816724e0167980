/*
 * Dispose and the finalizer both route to UninitializeSearchManager, and Dispose then suppresses
 * finalization so that the cleanup runs only once.
 */
using System;
using System.Windows.Forms;

namespace FTM.Shared
{
	public class WindowsSearch : IDisposable
	{
		public WindowsSearch()
		{
		}

		~WindowsSearch()
		{
			UninitializeSearchManager();
		}

		public void Dispose()
		{
			UninitializeSearchManager();

			GC.SuppressFinalize(this);
		}

		private void UninitializeSearchManager()
		{
		}
	}
}
