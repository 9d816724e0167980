/*
 * Adds two command name strings to the inherited shared command name constants.
 */
namespace FTM.UI.PlanModule.Constants
{
    public class CommandNames
        : UI.Common.Constants.CommandNames
    {
        public const string DEBUG_StartJournaling = "DEBUG_StartJournaling";
        public const string CloudSync = "CloudSync";
    }
}
