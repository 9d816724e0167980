namespace FTM.UI.PublishModule.Constants
{
    /// <summary>
    /// Statically typed constants for Command names.  Useful when registering commands with a state service.
    /// </summary>
    public class CommandNames : FTM.UI.Common.Constants.CommandNames
    {
    }
}
