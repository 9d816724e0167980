using System.Reflection;

namespace InstallerLib
{
	/// <summary>
	/// Facts about the running program that its reports to the web services carry.
	/// </summary>
	public static class AssemblyInfo
	{
		/// <summary>
		/// The program's assembly version, all four parts ("24.0.1.1410"); the library's own when
		/// no program started the process.
		/// </summary>
		public static string AssemblyVersion => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
	}
}
