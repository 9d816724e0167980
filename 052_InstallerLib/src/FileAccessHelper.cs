using System.IO;

namespace InstallerLib
{
	public interface IFileAccess
	{
		bool Exists(string path);
		string ReadAllText(string path);
		string[] ReadAllLines(string path);
	}

	public static class FileAccessHelper
	{
		public static IFileAccess CreateInstance()
		{
			return new FileAccess();
		}

		private class FileAccess : IFileAccess
		{
			public bool Exists(string path)
			{
				return File.Exists(path);
			}

			public string ReadAllText(string path)
			{
				return File.ReadAllText(path);
			}

			public string[] ReadAllLines(string path)
			{
				return File.ReadAllLines(path);
			}
		}
	}
}
