namespace FTM.UI.PublishModule
{
	/// <summary>
	/// Errors 600-699 are reserved for PublishModule errors.
	/// </summary>
	internal static class Errors
	{
        /// <summary>
        /// Codes must stay within the 600-699 block reserved for this module.
        /// </summary>
        public const int ErrorUnableToLoadLastChartOptions = 601;
        public const int ErrorUnableToLoadSavedReport = 602;
        public const int ErrorUnableToLoadSavedBook = 603;
    }
}
