using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// One entry of the Publish collection: a chart, report or book type, the group it is listed
    /// under, and the saved publication it stands for (null for the built-in types).
    /// </summary>
    public class BaseChartReportTypeInfo
    {
        private readonly ChartReportType type;
        private readonly ChartReportGroup group;
        private IPublication publication;

        public BaseChartReportTypeInfo(ChartReportType type, ChartReportGroup group, IPublication publication)
        {
            this.type = type;
            this.group = group;
            this.publication = publication;
        }

        public ChartReportType Type
        {
            get { return type; }
        }

        public ChartReportGroup Group
        {
            get { return group; }
        }

        /// <summary>
        /// Set again when the saved publication is updated in the tree.
        /// </summary>
        public IPublication Publication
        {
            get { return publication; }
            set { publication = value; }
        }

        /// <summary>
        /// A saved publication is listed by its name; a built-in type gives an empty string and
        /// the caller supplies the type's caption.
        /// </summary>
        public virtual string DisplayableText
        {
            get { return publication != null ? publication.Name : string.Empty; }
        }

        /// <summary>
        /// The saved group a publication is listed under: books with the saved books, reports with
        /// the saved reports, charts with the saved charts (the group the Publish details open a
        /// saved chart from), every other kind with the other saved items.
        /// </summary>
        public static ChartReportGroup MapPublicationCategoryToSavedGroup(PublicationCategory category)
        {
            switch (category)
            {
                case PublicationCategory.Book:
                    return ChartReportGroup.SavedBooks;
                case PublicationCategory.Report:
                    return ChartReportGroup.SavedReports;
                case PublicationCategory.Chart:
                    return ChartReportGroup.SavedChart;
                default:
                    return ChartReportGroup.SavedOthers;
            }
        }
    }
}
