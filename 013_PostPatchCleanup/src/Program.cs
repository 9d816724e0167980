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
			try
			{
				// Enumeration is lazy, so one failed delete stops the loop and leaves later files
				// in place.
				foreach (string path in Directory.EnumerateFiles(Path.GetTempPath(), "FTMProcess*.tmp"))
				{
					File.Delete(path);
				}
			}
			catch
			{
			}
		}
	}
}
