namespace FTM.UI.Common.Constants
{
    /// <summary>
    /// State keys shared by the UI modules; each module's own StateMemberNames adds its keys.
    /// </summary>
    public class StateMemberNames : FTM.Shared.Constants.StateMemberNames
    {
    }
}
