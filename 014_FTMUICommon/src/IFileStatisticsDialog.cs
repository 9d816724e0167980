/*
 * Callbacks the statistics presenter makes on its view: file details, per-figure refresh,
 * completion.
 */
using System.IO;

namespace FTM.UI.Common
{
	public interface IFileStatisticsDialog
	{
		void DisplayFileInfo(FileInfo info);
		void LoadFileStatistics();
		void FinalizeStatistics();
	}
}
