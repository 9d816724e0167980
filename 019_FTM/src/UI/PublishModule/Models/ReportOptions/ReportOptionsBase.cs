using System;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The type of individuals selected to be included when generating the Download Index report.
	/// </summary>
	public enum IndividualsToInclude
    {
        /// <summary>
        /// Selects which people the Download Index report covers.
        /// </summary>
        ImmediateFamily,
        AllIndividuals,
        SelectedIndividuals,
        ExtendedFamily,
    }

    /// <summary>
    /// Whether the photo album covers a person, a relationship or both combined.
    /// </summary>
    public enum PhotoAlbumReportType
    {
      Person,
      Relationship,
      Combined,
   }
}
