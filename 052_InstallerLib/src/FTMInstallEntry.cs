using System;

namespace InstallerLib
{
	/// <summary>
	/// The install entry kept under the "Run Options" key; RegistryManager reads and writes it.
	/// </summary>
	public class FTMInstallEntry
	{
		/// <summary>
		/// The run-type character of a full install, as in the default product code "000000F00".
		/// </summary>
		public const string RunTypeFull = "F";

		public string ProductCode { get; set; }
		public string LanguageCode { get; set; }
		public string LanguageUICode { get; set; }
		public string SourceID { get; set; }
		public string RunType { get; set; }
		public int DaysRemaining { get; set; }
		public DateTime InstallDate { get; set; }
		public bool IsRegistered { get; set; }
		public string ExePath { get; set; }
		public string SetupExePath { get; set; }
		public bool InstrumentationOptIn { get; set; }
		public string InstallHash { get; set; }
		public string UserHash { get; set; }
	}
}
