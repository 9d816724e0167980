using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace InstallerLib.Registration
{
	/// <summary>
	/// The user-information files of the registration: maps of names to values kept in files
	/// that every user of the machine shares.
	/// </summary>
	public static class RegistrationTools
	{
		/// <summary>
		/// The program's build number: the fourth part of its product version, as the update check
		/// reads it (version 24.0.1.1410 gives "1410").
		/// </summary>
		public static string FTMBuild => ProgramVersion.ProductPrivatePart.ToString();

		/// <summary>
		/// The program's product major and minor version, as the registry key names it ("24.0").
		/// </summary>
		public static string FTMProductVersion => string.Format("{0}.{1}", ProgramVersion.ProductMajorPart, ProgramVersion.ProductMinorPart);

		/// <summary>
		/// The product code of the install entry; without an entry, the default product code.
		/// </summary>
		public static string FTMProductID => RegistryManager.RegistryOnStartup?.ProductCode ?? RegistryManager.ProductCodeDefault;

		/// <summary>
		/// The operating system's version text, for example "Microsoft Windows NT 10.0.19045.0".
		/// </summary>
		public static string OSVersion => Environment.OSVersion.VersionString;

		static FileVersionInfo ProgramVersion => FileVersionInfo.GetVersionInfo(Application.ExecutablePath);

		/// <summary>
		/// Reads a user-information file, one "name=value" line each; the first '=' ends the name.
		/// A missing file gives null, and a line without '=' is skipped.
		/// </summary>
		public static Dictionary<string, string> LoadUserInfo(string filePath)
		{
			IFileAccess files = FileAccessHelper.CreateInstance();
			if (!files.Exists(filePath))
				return null;
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (string line in files.ReadAllLines(filePath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					result[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			return result;
		}

		/// <summary>
		/// The rule put on a shared file so that every user of the machine may read and rewrite it.
		/// </summary>
		public static FileSystemAccessRule GetFullAccessRightsRule()
		{
			return new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
				FileSystemRights.FullControl, AccessControlType.Allow);
		}
	}
}
