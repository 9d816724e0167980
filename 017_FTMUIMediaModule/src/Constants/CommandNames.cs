/*
 * Adds the media module's menu-bar command name to the shared command names.
 */
namespace FTM.UI.MediaModule.Constants
{
  using Common.Constants;

  internal class CommandNames : FTM.UI.Common.Constants.CommandNames
  {
    #region MenuBar

    public const string Media_All = "Media_All";
    #endregion // MenuBar
  }
}
