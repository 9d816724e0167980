/*
 * Adds this module's state member keys to the shared set of state member names. Four keys carry a
 * "Plan_" prefix, while Cancelled, Succeeded and InitialFileSize do not.
 */
namespace FTM.UI.PlanModule.Constants
{
    public class StateMemberNames
        : UI.Common.Constants.StateMemberNames
    {
        public const string Storage = "Plan_Storage";
        public const string FileFilter = "Plan_FileFilter";
        public const string InitialDirectory = "Plan_InitialDirectory";
        public const string Filename = "Plan_Filename";
        public const string Cancelled = "Cancelled";
        public const string Succeeded = "Succeeded";
        public const string InitialFileSize = "InitialFileSize";
    }
}
