/*
 * Supplies a bearer token for event-statistics requests whose user id is a random GUID kept per
 * Windows user in the 32-bit registry view, under a subkey named from the executing assembly's
 * product major and minor version. The constructor reads or creates that id straight away. The
 * UserId getter repeats the same read-or-create on every access. Any exception there yields an
 * empty id. If no stored value is found, a new GUID is written, and a failure while writing
 * returns empty.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Reflection;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FTMSMKEventStat.Authorization
{
	public class JaltalorEventStatSenderToken:IAPI3Token
	{
		public string AccessToken => "<EVENT_SERVICE_ACCESS_TOKEN>";
		public string TokenScope => string.Empty;
		public string TokenType => "Bearer";
		public string UserId
		{
			get
			{
				try
				{
					// Reads the registry on each access. After the constructor has stored an id,
					// this normally finds and returns it.
					return GetSetUserID();
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		public JaltalorEventStatSenderToken()
		{
			// The result is discarded; the call only makes sure an id exists before UserId is
			// first read.
			GetSetUserID(); 
		}

		private string GetSetUserID()
		{
			String result = String.Empty;
			try
			{
				// If the subkey cannot be opened, result stays empty and the create-and-store
				// branch below runs.
				if (RegistryAccess.OpenSubkey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry32, GetFTMSubKey()))
				{
					result = RegistryAccess.GetKeyValue(UserID, string.Empty).ToString();
				}
			}
			catch (Exception e)
			{ }

			// Covers both a missing value and an empty stored value; either one replaces the
			// stored id with a fresh GUID.
			if (string.IsNullOrEmpty(result))
			{
				try
				{
					result = Guid.NewGuid().ToString();
					RegistryAccess.CreateSubkey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry32, GetFTMSubKey());
					RegistryAccess.SetKeyValue(UserID, result ,Microsoft.Win32.RegistryValueKind.String);
				}
				catch (Exception e)
				{
					return String.Empty;
				}
			}

			return result;
		}

		private string GetFTMSubKey()
		{

			FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			// For product version 24.2.x this gives "24.2", so every build within one major.minor
			// version shares a subkey and therefore a user id.
			string clienVersion = string.Format("{0}.{1}", FVI.ProductMajorPart, FVI.ProductMinorPart);

			return string.Format(FTMSubKeyFormat, clienVersion);
		}

		private static readonly InstallerLib.IRegistryAccess RegistryAccess = InstallerLib.RegistryAccessHelper.CreateInstance();
		/// <summary>
		/// The {0} placeholder receives the major.minor string built in GetFTMSubKey.
		/// </summary>
		public static string FTMSubKeyFormat = @"SOFTWARE\Software GarriVik\Family Tree Maker\{0}\Run Options";
		public static string UserID = "UID";
	}
}
