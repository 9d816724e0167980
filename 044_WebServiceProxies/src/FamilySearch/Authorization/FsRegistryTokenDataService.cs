/*
 * Stores an FsToken in the current user's 32-bit registry view, under a subkey whose path contains
 * the product major.minor version of the executing assembly, for example "12.3" for product
 * version 12.3.x. SaveToken writes the access token, type, user id and refresh token, LoadToken
 * reads them back, and Logout deletes the subkey. The access and refresh tokens pass through the
 * settings' registry save and load helpers. A static lock serializes the registry sequences across
 * all instances, and registry errors are swallowed.
 */
using FTM.Sync.Shared;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.FamilySearch.Authorization
{
	public class FsRegistryTokenDataService : IAPI3TokenDataService
	{
		private static readonly object Lock = new object();
		private readonly InstallerLib.IRegistryAccess _registryAccess;
		/// <summary>
		/// Creates a temporary instance only to read the key format string.
		/// </summary>
		public static string GetApiSubKeyFormat()
		{
			return new FsRegistryTokenDataService().FsSubKeyFormat;
		}
		private readonly string FsSubKeyFormat = @"SOFTWARE\Software GarriVik\Family Tree Maker\{0}\FsAccess";
		private readonly string ATIDKey = @"access_token";
		private readonly string TTIDKey = @"type_token";
		private readonly string USERKey = @"user_id";
		private readonly string RTIDKey = @"refresh_token";

		public FsRegistryTokenDataService()
		{
			_registryAccess = InstallerLib.RegistryAccessHelper.CreateInstance();
		}

		public void SaveToken(IAPI3Token token)
		{
			FsToken apiToken = token as FsToken;
			if (apiToken == null)
			{
				// Null or non-FsToken input throws before the registry is touched. The throw is
				// outside the try, so it reaches the caller.
				throw new System.NullReferenceException(@" API3 Token is null");
			}
			try
			{
				lock (Lock)
				{
					_registryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFsSubKey());
					_registryAccess.SetKeyValue(ATIDKey, FTM.Shared.Settings.Default.SaveDataForRegistry(apiToken.access_token) ?? string.Empty, RegistryValueKind.String);
					_registryAccess.SetKeyValue(TTIDKey, apiToken.token_type, RegistryValueKind.String);
					// The user id is skipped when null and the refresh token when empty, instead
					// of being written as blanks.
					if (apiToken.user_id != null)
					{
						_registryAccess.SetKeyValue(USERKey, apiToken.user_id, RegistryValueKind.String);
					}
					if (!string.IsNullOrEmpty(apiToken.refresh_token)) 
					{ 
						_registryAccess.SetKeyValue(RTIDKey, FTM.Shared.Settings.Default.SaveDataForRegistry(apiToken.refresh_token) ?? string.Empty, RegistryValueKind.String);
					}
					_registryAccess.CloseKey();
				}
			}
			catch
			{

			}
		}

		public IAPI3Token LoadToken()
		{
			return LoadToken(GetFsSubKey());
		}

		public IAPI3Token LoadToken(string key)
		{
			// A token object is returned even when reading fails, so callers get fields that may
			// be null or empty rather than a null token.
			FsToken apiToken = new FsToken();
			try
			{
				lock (Lock)
				{
					_registryAccess.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, key);
					apiToken.access_token = FTM.Shared.Settings.Default.LoadDataFromRegistry(_registryAccess.GetKeyValue(ATIDKey, string.Empty)?.ToString() ?? string.Empty, true);
					apiToken.token_type = _registryAccess.GetKeyValue(TTIDKey, string.Empty)?.ToString();
					apiToken.user_id = _registryAccess.GetKeyValue(USERKey, string.Empty)?.ToString();
					apiToken.refresh_token = FTM.Shared.Settings.Default.LoadDataFromRegistry(_registryAccess.GetKeyValue(RTIDKey, string.Empty)?.ToString() ?? string.Empty, false);
					_registryAccess.CloseKey();
				}
			}
			catch
			{

			}
			return apiToken;
		}

		public void Logout()
		{
			try
			{
				lock (Lock)
				{
					_registryAccess.DeleteSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetFsSubKey());
					_registryAccess.CloseKey();
				}
			}
			catch
			{
			}
		}

		private string GetFsSubKey()
		{
			FileVersionInfo version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			string toolVersion = string.Format(@"{0}.{1}", version.ProductMajorPart, version.ProductMinorPart);
			return string.Format(FsSubKeyFormat, toolVersion);
		}
	}
}
