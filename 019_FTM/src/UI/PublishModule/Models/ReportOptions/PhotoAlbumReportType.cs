/*
 * Photo album scope: per person (0), per relationship, or both combined.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public enum PhotoAlbumReportType
    {
        Person = 0,
        Relationship,
        Combined
    }
}
