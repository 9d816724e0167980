using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace InstallerLib.Registration
{
	/// <summary>
	/// The user-information files of the registration: maps of names to values kept in files
	/// that every user of the machine shares.
	/// </summary>
	public static class RegistrationTools
	{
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
