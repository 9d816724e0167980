/*
 * Deletes every file matching FTMProcess*.tmp in the temp directory when the program runs.
 */
using System.IO;
namespace PostPatchCleanup
{
	internal class Program
	{
		private static void Main(string[] args)
		{
			Program.DeleteProcessTempFiles();
		}
		private static void DeleteProcessTempFiles()
		{
			foreach (string path in Directory.GetFiles(Path.GetTempPath(), "FTMProcess*.tmp"))
			{
				// Errors are ignored, so one undeletable file does not stop deletion of the rest.
				try
				{
					File.Delete(path);
				}
				catch
				{
				}
			}
		}
	}
}
