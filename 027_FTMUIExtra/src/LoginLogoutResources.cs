/*
 * Static lookup of titles and button images per search service, built once in the static
 * constructor. All values live in one string-keyed dictionary. The named properties read fixed
 * keys, while the Get methods build the key from the enum member's name plus a suffix. A service
 * is therefore supported only if entries with exactly matching key names were added.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace FTM.UI.Extra
{
  internal static class LoginLogoutResources
  {
    private static string FenberaTitleKey = "FenberaTitle";
    private static string FenberaIconKey = "FenberaIcon";
    private static string FenberaIconSmallKey = "FenberaIconSmall";
    private static string FamilySearchTitleKey = "FamilySearchTitle";
    private static string FamilySearchIconKey = "FamilySearchIcon";
    private static string FamilySearchIconSmallKey = "FamilySearchIconSmall";

    static LoginLogoutResources()
    {
      _resourceDictionary = new Dictionary<string, object>();
      _resourceDictionary.Add(FenberaTitleKey, "Fenbera");
      _resourceDictionary.Add(FamilySearchTitleKey, "FamilySearch");

      // Images are created from pack URIs into this assembly's resources; the static constructor
      // runs before the class is first used.
      _resourceDictionary.Add(FenberaIconSmallKey,
        new BitmapImage(new System.Uri("pack://application:,,,/FTM.UI.Extra;component/LoginLogoutControl/Resources/fenbera_icon.png")));
      _resourceDictionary.Add(FenberaIconKey,
        new BitmapImage(new System.Uri("pack://application:,,,/FTM.UI.Extra;component/LoginLogoutControl/Resources/fenbera_icon@2x.png")));
      _resourceDictionary.Add(FamilySearchIconSmallKey, new BitmapImage(new System.Uri("pack://application:,,,/FTM.UI.Extra;component/LoginLogoutControl/Resources/FS_icon.png")));
      _resourceDictionary.Add(FamilySearchIconKey, new BitmapImage(new System.Uri("pack://application:,,,/FTM.UI.Extra;component/LoginLogoutControl/Resources/FS_icon@2x.png")));
    }

    /// <summary>
    /// Values are strings under Title keys and BitmapImage objects under Icon keys, so the casts in
    /// the getters depend on the key suffix.
    /// </summary>
    private static Dictionary<string, object> _resourceDictionary;

    public static string FenberaTitle => (string)_resourceDictionary[FenberaTitleKey];
    public static BitmapImage FenberaIcon => (BitmapImage)_resourceDictionary[FenberaIconKey];
    public static BitmapImage FenberaIconSmall => (BitmapImage)_resourceDictionary[FenberaIconSmallKey];

    public static string FamilySearchTitle => (string)_resourceDictionary[FamilySearchTitleKey];
    public static BitmapImage FamilySearchIcon => (BitmapImage)_resourceDictionary[FamilySearchIconKey];
    public static BitmapImage FamilySearchIconSmall => (BitmapImage)_resourceDictionary[FamilySearchIconSmallKey];

    public static string GetSearchServiceTitle(SearchService searchService)
    {
      // Enum formatting yields the member name, so SearchService.FamilySearch becomes
      // "FamilySearchTitle"; a service without an entry gives an empty string instead of throwing.
      var key = $"{searchService}Title";
      return _resourceDictionary.ContainsKey(key) ? (string)_resourceDictionary[key] : string.Empty;
    }

    public static BitmapImage GetSearchServiceIconSmall(SearchService searchService)
    {
      // The space inside the braces does not change the key; a missing entry returns null.
      var key = $"{ searchService}IconSmall";
      return _resourceDictionary.ContainsKey(key) ? (BitmapImage)_resourceDictionary[key] : null;
    }

    public static BitmapImage GetSearchServiceIcon(SearchService searchService)
    {
      var key = $"{ searchService}Icon";
      return _resourceDictionary.ContainsKey(key) ? (BitmapImage)_resourceDictionary[key] : null;
    }
  }
}
