namespace FTM.UI.MediaModule.Constants
{
  using Common.Constants;

  /// <summary>
  /// A class that provides UI extension site names for the module.
  /// </summary>
  public class UIExtensionSiteNames : Common.Constants.UIExtensionSiteNames
  {
  }
}
