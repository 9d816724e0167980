namespace FTM.UI.MediaModule.Constants
{
  /// <summary>
  /// A class that provides state member names for the module.
  /// </summary>
  public class StateMemberNames : FTM.Shared.Constants.StateMemberNames
  {
    /// <summary>
    /// The module's state member names all come from the shared base class.
    /// </summary>
    public StateMemberNames()
    {
    }
  }
}
