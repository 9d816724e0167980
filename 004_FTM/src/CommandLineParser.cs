using System;
using System.Collections.Generic;
using System.IO;

namespace FTM
{
	/// <summary>
	/// Reads the program's command line: /L&lt;lcid&gt; and /U&lt;lcid&gt; (a '-' after the letter is
	/// allowed), /F (the following words form the file name), an existing file path, and /P
	/// (not a normal launch). A switch is '/' and its letter, so /F and /P stand alone.
	/// </summary>
	public class CommandLineParser
	{
		public int Lcid { get; private set; }

		public int LcUIid { get; private set; }

		public string StartProject { get; private set; } = string.Empty;

		public string StartProjectLink { get; private set; } = string.Empty;

		/// <summary>
		/// False means this is not a normal launch (/P): the program is not to be started.
		/// </summary>
		public bool ParseCommanLine(IEnumerable<string> args)
		{
			bool fContinueWithFile = false;
			string startProject = string.Empty;
			foreach (var arg in args)
			{
				if (!string.IsNullOrEmpty(arg) && 2 <= arg.Length && arg[0] == '/')
				{
					switch (char.ToUpperInvariant(arg[1]))
					{
						case 'F':
							fContinueWithFile = true;
							continue;
						case 'L':
							Lcid = ReadNumber(arg, Lcid);
							continue;
						case 'U':
							LcUIid = ReadNumber(arg, LcUIid);
							continue;
						case 'P':
							return false;
					}
				}
				else if (!string.IsNullOrEmpty(arg) && File.Exists(arg))
				{
					startProject = Path.GetFullPath(arg);
				}
				else if (fContinueWithFile)
				{
					startProject = startProject + arg + " ";
				}
			}
			StartProject = startProject.Trim();
			return true;
		}

		/// <summary>
		/// Both "/L1033" and "/L-1033" give 1033. A value that does not parse keeps the previous one.
		/// </summary>
		private static int ReadNumber(string arg, int previous)
		{
			int i = arg.Length > 2 && arg[2] == '-' ? 3 : 2;
			int value;
			return int.TryParse(arg.Substring(i), out value) ? value : previous;
		}
	}
}
