/*
 * Incremental validation steps with explicit values 0 to 10, from Begin to CompletedSuccess, so
 * each stored number stays fixed even if members are moved.
 */
namespace FTM.UI.PlanModule
{
    public enum IncrementalValidateState
    {
        Begin = 0,

        AddMediaToUpload = 1,

        AddMediaToDownload = 2,

        DeleteFtmMappings = 3,

        ImportFtmChangesMappings = 4,

        DeleteAmtMappings = 5,

        ImportAmtChangesMappings = 6,

        CompactDatabase = 7,

        PullHints = 8,

        PushHints = 9,

        CompletedSuccess = 10
    }
}
