namespace FTM.UI.TreeSharingModule.Constants
{
    /// <summary>
    /// Module command names added to the inherited common set.
    /// </summary>
    class CommandNames : FTM.UI.Common.Constants.CommandNames
    {
        public const string Connect_All = "Connect_All";
    }
}
