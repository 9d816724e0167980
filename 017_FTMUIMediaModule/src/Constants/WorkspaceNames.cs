namespace FTM.UI.MediaModule.Constants
{
  /// <summary>
  /// A class that provides workspace names for the module.
  /// </summary>
  public class WorkspaceNames : Common.Constants.WorkspaceNames
  {
  }
}
