/*
 * Defines how media items are opened, cleared and watched between Start and Stop.
 */
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media
{
	public interface IMediaWatchManager
	{
		bool IsWatching { get; }
		void OpenItem(IMedia mediaItem);
		void ClearItems();

		void Start();
		void Stop();
	}
}
