using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Win32;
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

		const string kRegistrationResultValueName = "RegistrationResult";
		const string kTreeVaultRegistrationResultValueName = "TreeVaultRegistrationResult";
		const string kFenberaRegistrationResultValueName = "FenberaRegistrationResult";
		const string kFamilySearchRegistrationResultValueName = "FamilySearchRegistrationResult";
		const string kTV2WelcomeWizardShownValueName = "TV2WelcomeWizardShown";
		const string kTVExpirationCardShownValueName = "TVExpirationCardShown_";

		/// <summary>
		/// The registration results as the registration steps stored them under the program's
		/// registry key; a result never stored reads as not registered.
		/// </summary>
		public static RegistrationResult SavedRegistrationResult
		{
			get { return (RegistrationResult)ReadValue(kRegistrationResultValueName); }
			private set { WriteValue(kRegistrationResultValueName, (int)value); }
		}
		public static TVRegistrationResult TreeVaultRegistrationResult
		{
			get { return (TVRegistrationResult)ReadValue(kTreeVaultRegistrationResultValueName); }
			set { WriteValue(kTreeVaultRegistrationResultValueName, (int)value); }
		}
		public static FenberaRegistrationResult FenberaRegistrationResult
		{
			get { return (FenberaRegistrationResult)ReadValue(kFenberaRegistrationResultValueName); }
			set { WriteValue(kFenberaRegistrationResultValueName, (int)value); }
		}
		public static FSRegistrationResult FamilySearchRegistrationResult
		{
			get { return (FSRegistrationResult)ReadValue(kFamilySearchRegistrationResultValueName); }
			set { WriteValue(kFamilySearchRegistrationResultValueName, (int)value); }
		}

		public enum RegistrationStateInfoType
		{
			unknown,
			haveAccountInfo,
			foundAccountWithoutTrialAvailable
		}

		/// <summary>
		/// What the sign-in step found of the user's online account: nothing yet, an account with
		/// a subscription, or an account without one.
		/// </summary>
		public static RegistrationStateInfoType RegistrationStateInfo
		{
			get { return (RegistrationStateInfoType)ReadValue("RegistrationStateInfo"); }
			set { WriteValue("RegistrationStateInfo", (int)value); }
		}

		/// <summary>
		/// A TVAccountActivated value: whether the cloud-backup account was activated here.
		/// </summary>
		public static int TreeVaultAccountActivated
		{
			set { WriteValue("TreeVaultAccountActivated", value); }
		}

		/// <summary>
		/// The registration form the user filled in, kept in the shared user-information file;
		/// null when it was never saved.
		/// </summary>
		public static Dictionary<string, string> GetRegistrationInfo()
		{
			return LoadUserInfo(RegistrationInfoPath);
		}

		public static void SaveRegistrationInfo(Dictionary<string, string> info)
		{
			SaveUserInfo(info, RegistrationInfoPath);
		}

		/// <summary>
		/// Writes a user-information file, one "name=value" line each, in a folder made for it.
		/// </summary>
		public static void SaveUserInfo(Dictionary<string, string> info, string filePath)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in info)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(filePath, lines);
		}

		static string RegistrationInfoPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FTM", "RegistrationInfo.txt");

		/// <summary>
		/// Asked again at the next start.
		/// </summary>
		public static void PostponeRegistration()
		{
			SavedRegistrationResult = RegistrationResult.Postponed;
		}

		public static void SkipRegistration()
		{
			SavedRegistrationResult = RegistrationResult.Skipped;
		}

		/// <summary>
		/// Sends the registration form to the registration service. The service can't be reached
		/// here, so the registration is stored as sent with an error, to be sent again at the next
		/// start (CheckRegistrationInfoAndSendIfNeedAsync).
		/// </summary>
		public static Task SendRegistrationFormAsync(Dictionary<string, string> form)
		{
			SavedRegistrationResult = RegistrationResult.RegisteredWithError;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Whether the signed-in online account has a subscription: only the account service
		/// knows, and it can't be reached here.
		/// </summary>
		public static bool FenberaAccountHasSubscription()
		{
			return false;
		}

		/// <summary>
		/// Whether the cloud-backup welcome wizard has been shown on this machine.
		/// </summary>
		public static bool TV2WelcomeWizardShown
		{
			get { return ReadValue(kTV2WelcomeWizardShownValueName) != 0; }
			set { WriteValue(kTV2WelcomeWizardShownValueName, value ? 1 : 0); }
		}

		/// <summary>
		/// The subscription card last shown for a cloud-backup account.
		/// </summary>
		public static TVExpirationCardShown GetTVExpirationCardShownFlag(string accountId)
		{
			return (TVExpirationCardShown)ReadValue(kTVExpirationCardShownValueName + accountId);
		}

		public static void SetTVExpirationCardShownFlag(string accountId, TVExpirationCardShown flag)
		{
			WriteValue(kTVExpirationCardShownValueName + accountId, (int)flag);
		}

		/// <summary>
		/// Sends the stored registration again when it expired or failed. The registration
		/// service can't be reached here, so the stored result stays as it is.
		/// </summary>
		public static Task CheckRegistrationInfoAndSendIfNeedAsync()
		{
			return Task.CompletedTask;
		}

		static int ReadValue(string name)
		{
			try
			{
				if (RegistryAccess.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey()))
					return Convert.ToInt32(RegistryAccess.GetKeyValue(name, 0));
			}
			catch (Exception)
			{
			}
			return 0;
		}

		static void WriteValue(string name, int value)
		{
			if (RegistryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, RegistryManager.GetFTMSubKey()))
				RegistryAccess.SetKeyValue(name, value, RegistryValueKind.DWord);
		}

		static IRegistryAccess RegistryAccess => RegistryManager.Default.RegistryAccess;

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
