/*
 * Stores an API3Token as named values under an HKCU subkey in the 32-bit registry view. The subkey
 * path holds the product's major.minor version. Access and refresh tokens pass through
 * Settings.Default helpers on save and load; the other fields are stored as plain values. Loading
 * never returns null: missing or unreadable data gives an empty token. Logout deletes the whole
 * subkey, and registry errors in save and logout are swallowed.
 */
using System.Diagnostics;
using System.Reflection;
using FTM.Shared;
using Microsoft.Win32;
using InstallerLib;

namespace WebServiceProxies.API3.Authorization
{
  public class RegistryTokenDataService : IAPI3TokenDataService
  {
    private readonly IRegistryAccess _registryAccess;

    /// <summary>
    /// Creates a throwaway instance only to read the format string, which also runs the
    /// constructor's registry access setup.
    /// </summary>
    public static string GetApiSubKeyFormat()
    {
      return new RegistryTokenDataService().API3SubKeyFormat;
    }
    /// <summary>
    /// {0} is replaced by the product's major.minor version; for example, 5.2 gives a path ending
    /// in \5.2\Access.
    /// </summary>
    protected string API3SubKeyFormat = @"SOFTWARE\Software GarriVik\Family Tree Maker\{0}\Access";

    protected readonly string ATIDKey = "access_token";
    protected readonly string TTIDKey = "type_token";
    protected readonly string SCIDKey = "scope_token";
    protected readonly string RTIDKey = "refresh_token";
    protected readonly string OBIDKey = "obtained_token";
    protected readonly string AEID2Key = "aexpire2_token";
    protected readonly string REID2Key = "rexpire2_token";
    protected readonly string USERKey = "user_id";

    public RegistryTokenDataService()
    {
      _registryAccess = RegistryAccessHelper.CreateInstance(); ;
    }
    public void SaveToken(IAPI3Token token)
    {
      try
      {
        // Each save uses its own registry access and closes it in finally. The shared
        // _registryAccess is used only by Logout.
        IRegistryAccess registryAccess = RegistryAccessHelper.CreateInstance();
        registryAccess.CreateSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetAPI3SubKey());
        try
        {
          SaveKeys(registryAccess, token);
        }
        finally
        {
          registryAccess.CloseKey();
        }
      }
      catch
      {
        // ignored
      }
    }

    protected virtual void SaveKeys(IRegistryAccess registryAccess, IAPI3Token token)
    {
      // A token that is not an API3Token throws here, and SaveToken swallows the exception. The
      // subkey is then already created but has no values written.
      API3Token apiToken = token as API3Token;
      if (apiToken == null)
      {
        throw new System.NullReferenceException(@" API3 Token is null");
      }
      registryAccess.SetKeyValue(ATIDKey, Settings.Default.SaveDataForRegistry(apiToken.access_token) ?? string.Empty, RegistryValueKind.String);
      registryAccess.SetKeyValue(TTIDKey, apiToken.token_type, RegistryValueKind.String);
      registryAccess.SetKeyValue(SCIDKey, apiToken?.scope ?? string.Empty, RegistryValueKind.String);
      registryAccess.SetKeyValue(RTIDKey, Settings.Default.SaveDataForRegistry(apiToken.refresh_token) ?? string.Empty, RegistryValueKind.String);
      // obtained_at is written as a QWord so LoadKeys can recognise it as a long. Lifetimes are
      // written as strings and go back through the clamping setters when loaded.
      registryAccess.SetKeyValue(OBIDKey, apiToken.obtained_at, RegistryValueKind.QWord);
      registryAccess.SetKeyValue(AEID2Key, apiToken.expires_in, RegistryValueKind.String);
      registryAccess.SetKeyValue(REID2Key, apiToken.refresh_expires_in, RegistryValueKind.String);
      registryAccess.SetKeyValue(USERKey, apiToken.user_id, RegistryValueKind.String);
    }

    public IAPI3Token LoadToken()
    {
     return LoadToken(GetAPI3SubKey());
    }

    public IAPI3Token LoadToken(string key)
    {
      try
      {
        IRegistryAccess registryAccess = RegistryAccessHelper.CreateInstance();
        registryAccess.OpenSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, key);
        try
        {
          // When LoadKeys returns null, an empty token is returned whose obtained time is now. It
          // is not valid because it has no access token.
          return LoadKeys(registryAccess) ?? new API3Token();
        }
        finally
        {
          registryAccess.CloseKey();
        }
      }
      catch
      {
        // Any failure, such as a missing subkey, also gives an empty token rather than null.
        return new API3Token();
      }
    }

    protected virtual IAPI3Token LoadKeys(IRegistryAccess registryAccess)
    {
      long obtainedAt;
      // The obtained time decides whether a stored token exists. Any value that is not a long,
      // such as the int default 0, makes loading return null.
      var token = registryAccess.GetKeyValue(OBIDKey, 0);
      if (token is long)
      {
        obtainedAt = (long)token;
      }
      else
      {
        return null;
      }

      // The object initializer runs after the constructor has set the obtained time. The
      // expires_in and refresh_expires_in setters then apply their minimums to the stored strings.
      return new API3Token(obtainedAt)
      {
        access_token = Settings.Default.LoadDataFromRegistry(registryAccess.GetKeyValue(ATIDKey, string.Empty).ToString(), true),
        token_type = registryAccess.GetKeyValue(TTIDKey, string.Empty).ToString(),
        scope = registryAccess.GetKeyValue(SCIDKey, string.Empty).ToString(),
        refresh_token = Settings.Default.LoadDataFromRegistry(registryAccess.GetKeyValue(RTIDKey, string.Empty).ToString(), false),
        user_id = registryAccess.GetKeyValue(USERKey, string.Empty).ToString(),
        expires_in = registryAccess.GetKeyValue(AEID2Key, string.Empty).ToString(),
        refresh_expires_in = registryAccess.GetKeyValue(REID2Key, string.Empty).ToString()
      };
    }

    public void Logout()
    {
      try
      {
        _registryAccess.DeleteSubkey(RegistryHive.CurrentUser, RegistryView.Registry32, GetAPI3SubKey());
        _registryAccess.CloseKey();
      }
      catch
      {
        // ignored
      }
    }

    private string GetAPI3SubKey()
    {
      // The version comes from the executing assembly's product version, so tokens saved under
      // another major.minor are not found.
      FileVersionInfo fv = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
      string temp = string.Format("{0}.{1}", fv.ProductMajorPart, fv.ProductMinorPart);
      return string.Format(this.API3SubKeyFormat, temp);
    }

  }
}
