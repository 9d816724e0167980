using System;
using InstallerLib;
using Microsoft.Win32;
using WebServiceProxies;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.FamilySearch.Authorization;
using WebServiceProxies.TreeVault;

namespace FTM.Migrate
{
  /// <summary>
  /// Copies online-service sign-in tokens from an earlier version's registry subkeys into the
  /// current locations, once for each major.minor version.
  /// </summary>
  public class RegistryStorageForFTM
  {
    //for storing our migration key
    static string MergedVersionIDKey = "MergedVersion";
    /// <summary>
    /// Searched newest first when the current minor version is 0.
    /// </summary>
    static readonly Version[] s_extemalVersions = new Version[] { new Version(24, 0), new Version(24, 1), new Version(24, 2), new Version(24, 3) };

    //1. location in the subkey tree have been changed after v24.0 release
    //2. API key has been fixed to new one for all v24.x
    //3. WILL NOT store if key already exists or no v24.X
    //return true if migration was needed
    public static bool Migrate(Version currentVersion, string oldValueOfUN)
    {
      //if we previously migrated to current version, then return
      if (MajorMinorVersionAlreadyMigrate(currentVersion))
        return false;

      // Version() is 0.0. Major stays 0 when no source subkey is found, and that ends the
      // migration below.
      Version v24 = new Version();

      //find v24.X subkey with last token
      if (currentVersion.Minor > 0)
        v24 = new Version(currentVersion.Major, currentVersion.Minor - 1);
      else
        for (int i = s_extemalVersions.Length - 1; i >= 0; i--)
        {
          // Source is the previous minor version when there is one, e.g. 24.3 reads from 24.2. For
          // x.0 the first existing subkey from 24.3 down to 24.0 is used.
          v24 = s_extemalVersions[i];
          string subKey = GetAPI3SubKey(v24);

          IRegistryAccess si = RegistryAccessHelper.CreateInstance();
          try
          {
            if (si.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, subKey))
              break;
            else
              v24 = new Version();
          }
          catch
          {
          }
          finally
          {
            si.CloseKey();
            si = null;
          }
        }

      if (v24.Major <= 0)
        return false;

      //migrate to new locations and new API key

      string v24SubKey;
      IAPI3Token token;

      //API
      v24SubKey = GetAPI3SubKey(RegistryTokenDataService.GetApiSubKeyFormat(), v24);
      // Each token is loaded from the old subkey and saved to the service's own current location.
      // The API token is saved whenever one loads, the FS token only with an access token, and the
      // TV token only with a refresh token.
      RegistryTokenDataService tkd = new RegistryTokenDataService();

      token = tkd.LoadToken(v24SubKey);
      if (token != null)
        tkd.SaveToken(token);

      //FS
      v24SubKey = GetAPI3SubKey(FsRegistryTokenDataService.GetApiSubKeyFormat(), v24);
      FsRegistryTokenDataService fstkd = new FsRegistryTokenDataService();

      token = fstkd.LoadToken(v24SubKey);

      if (!string.IsNullOrEmpty(token?.AccessToken))
        fstkd.SaveToken(token);

      //TV
      v24SubKey = GetAPI3SubKey(TV_RegistryTokenDataService.GetApiSubKeyFormat(), v24);
      TV_RegistryTokenDataService tvtkd = new TV_RegistryTokenDataService();

      token = tvtkd.LoadToken(v24SubKey);

      if (!string.IsNullOrEmpty((token as TV_Token)?.RefreshToken))
      {
        tvtkd.SaveToken(token);

        //for v24.0 -> for AdditionalInfo of re-login in Sync component, requires
        if ((v24.Major == 24) && (v24.Minor == 0))
          try
          {
            // Failures here are swallowed, so the tokens already saved stay in place and the
            // migrated flag is still written.
            if (!string.IsNullOrEmpty(oldValueOfUN))
            {
              string unPrivUN = SharedFTMSecure.SecureUtils.UnPrivatizeSMK(oldValueOfUN, false, false);

              if (!string.IsNullOrEmpty(unPrivUN))
              {
                FTM.Shared.Settings.Default.SCldUN = unPrivUN;
                FTM.Shared.Settings.Default.Save();
              }
            }
          }
          catch
          {
          }

      }
      //now we can store the migrated flag to the registry DB
      SetMajorMinorVersionMigrated(currentVersion);

      return true;//migration was performed
    }

    /// <summary>
    /// Runs even when no source token was found, so each major.minor version is migrated at most
    /// once.
    /// </summary>
    private static void SetMajorMinorVersionMigrated(Version currentVersion)
    {
      string currentVersionSubKey = GetAPI3SubKey(currentVersion);
      // Build and revision are dropped, e.g. 25.0.1234 is stored as "25.0".
      string valueStr = string.Format("{0}.{1}", currentVersion.Major, currentVersion.Minor);

      IRegistryAccess si = RegistryAccessHelper.CreateInstance();
      try
      {
        if (si.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, currentVersionSubKey))
          // We have string for test migrated for MergedVersionIDKey it is like "major.minor"
          si.SetKeyValue(MergedVersionIDKey, valueStr, RegistryValueKind.String);
      }
      catch { }
      finally
      {
        si?.CloseKey();
      }
    }

    /// <summary>
    /// True only when the stored value equals "major.minor" of currentVersion. A registry error
    /// counts as not migrated.
    /// </summary>
    private static bool MajorMinorVersionAlreadyMigrate(Version currentVersion)
    {
      string currentVersionSubKey = GetAPI3SubKey(currentVersion);

      IRegistryAccess si = RegistryAccessHelper.CreateInstance();
      try
      {
        if (si.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, currentVersionSubKey))
        {
          string val = si.GetKeyValue(MergedVersionIDKey, string.Empty)?.ToString();
          if (!string.IsNullOrEmpty(val))
          {
            var str = val.Split('.');
            if (str != null)
              if (str.Length == 2)
                if (str[0] == currentVersion.Major.ToString())
                  if (str[1] == currentVersion.Minor.ToString())
                    return true;
          }
        }
      }
      catch { }
      finally
      {
        si?.CloseKey();
      }

      return false;
    }

    static string GetAPI3SubKey(Version version)
    {
      return GetAPI3SubKey(RegistryManager.FTMSubKeyFormat, version);
    }

    static string GetAPI3SubKey(string format, Version version)
    {
      string v = string.Format("{0}.{1}", version.Major, version.Minor);

      // The format's {0} receives "major.minor", e.g. "24.2".
      return string.Format(format, v);
    }

  }
}
