/*
 * Stores and restores a TV_Token under a registry subkey. LoadKeys reads the device token, token
 * type and region as plain strings. It reads the refresh and access tokens through
 * Settings.Default.LoadDataFromRegistry. SaveKeys writes the same values back, passing the two
 * tokens through SaveDataForRegistry. The user id is kept in Settings.Default.SCldUN, not in the
 * registry, and SaveKeys writes an empty USERKey value.
 */
using Microsoft.Win32;
using InstallerLib;

using FTM.Shared;
using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.TreeVault
{

  public class TV_RegistryTokenDataService : RegistryTokenDataService
  {

    # region Constants
    protected readonly string DTIDKey = @"device_token";
    protected readonly string URegion = @"region";
    #endregion

    //---------------------------------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    public TV_RegistryTokenDataService() : base()
    {
      // Replaces the base subkey format with one that has a single {0} placeholder.
      API3SubKeyFormat = @"SOFTWARE\Software GarriVik\Family Tree Maker\{0}\TVAccess";
    }//Ctor
    //---------------------------------------------------------------------
    /// <summary>
    /// Simple wrapper to get access to the "protected" internal member.
    /// </summary>
    /// <returns>Flavor specific format string for the SW Key.</returns>
    public static string GetApiSubKeyFormat()
    {
      // Builds a temporary instance only to read the format its constructor sets.
      return new TV_RegistryTokenDataService().API3SubKeyFormat;
    }
    //---------------------------------------------------------------------
    protected override IAPI3Token LoadKeys(IRegistryAccess registryAccess)
    {
      // ?.ToString() turns a null registry value into a null property instead of throwing. UserId
      // comes from settings, not from the registry.
      return new TV_Token()
      {
        DeviceToken = registryAccess.GetKeyValue(DTIDKey, string.Empty)?.ToString(),
        RefreshToken = Settings.Default.LoadDataFromRegistry(registryAccess.GetKeyValue(RTIDKey, string.Empty)?.ToString(), false),
        AccessToken = Settings.Default.LoadDataFromRegistry(registryAccess.GetKeyValue(ATIDKey, string.Empty)?.ToString(), false),
        UserId = Settings.Default.SCldUN,
        TokenType = registryAccess.GetKeyValue(TTIDKey, string.Empty)?.ToString(),
        Region = registryAccess.GetKeyValue(URegion, string.Empty)?.ToString()
      };
    }
    //---------------------------------------------------------------------
    /// <summary>
    /// Save the keys to the registry.
    /// </summary>
    protected override void SaveKeys(IRegistryAccess registryAccess, IAPI3Token token)
    {
      // Tokens of any other IAPI3Token type are ignored and nothing is written.
      if (token is TV_Token casted)
      {
        registryAccess.SetKeyValue(DTIDKey, casted.DeviceToken, RegistryValueKind.String);
        // A null result from SaveDataForRegistry is stored as an empty string, so the value is
        // never null.
        registryAccess.SetKeyValue(RTIDKey,
          Settings.Default.SaveDataForRegistry(casted.RefreshToken) ?? string.Empty, RegistryValueKind.String);
        registryAccess.SetKeyValue(ATIDKey,
          Settings.Default.SaveDataForRegistry(casted.AccessToken) ?? string.Empty, RegistryValueKind.String);
        // Always written empty, because the user id goes to settings instead.
        registryAccess.SetKeyValue(USERKey, string.Empty, RegistryValueKind.String);
        registryAccess.SetKeyValue(TTIDKey, casted.TokenType, RegistryValueKind.String);
        registryAccess.SetKeyValue(URegion, casted.Region, RegistryValueKind.String);
        // Settings are saved only when the user id has changed, so an unchanged id causes no
        // settings write.
        if (Settings.Default.SCldUN != casted.UserId)
        {
          Settings.Default.SCldUN = casted.UserId;
          Settings.Default.Save();
        }
      }//if
    }

    //---------------------------------------------------------------------
  }//class TV_RegistryTokenDataService 
}
