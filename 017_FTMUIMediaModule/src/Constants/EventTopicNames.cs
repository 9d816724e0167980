namespace FTM.UI.MediaModule.Constants
{
  using Common.Constants;

  /// <summary>
  /// A class that provides event topic names for the module.
  /// </summary>
  public class EventTopicNames : Common.Constants.EventTopicNames
  {
    #region Clients
    /// <summary>
    /// The topic string is the same as the constant name, so it must stay unique among inherited
    /// topics.
    /// </summary>
    public const string MediaCollectionLoad = "MediaCollectionLoad";
    public const string MediaCollectionBusy = "MediaCollectionBusy";
    #endregion // Clients
  }
}
