/*
 * Numeric error codes for publish-module load failures, numbered consecutively from 601.
 */
namespace FTM.UI.PublishModule
{
    internal static class Errors
    {
        public const int ErrorUnableToLoadLastChartOptions = 601;
        public const int ErrorUnableToLoadSavedReport = 602;
        public const int ErrorUnableToLoadSavedBook = 603;
    }
}
