using System;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF
{
    public static class ReportOptionsExtensions
    {
        /// <summary>
        /// Maps the chart report type to a new wrapper and restores its saved elements. Descendant,
        /// DescendantOld and DescendantChart all share DescendantReportWrapper.
        /// </summary>
        public static ReportWrapper CreateReportWrapper(this BaseReportOptions options) {
            ReportWrapper res = null;
            // A type not listed leaves res null. The caller then receives null and
            // SetupSavedElements is skipped.
            switch(options.ChartReportType) {
                case ChartReportType.Ancestor: res = new AncestorReportWrapper(); break;
                case ChartReportType.Descendant: res = new DescendantReportWrapper(); break;
                case ChartReportType.DescendantOld: res = new DescendantReportWrapper(); break;
                case ChartReportType.DescendantChart: res = new DescendantReportWrapper(); break;
                case ChartReportType.Individual: res = new Views.PublishDetailsEditIndividualReportView.IndividualReportWrapper(); break;
                case ChartReportType.Custom: res = new Views.PublishDetailsEditCustomReportView.CustomReportWrapper(); break;
                case ChartReportType.Notes: res = new Views.PublishDetailsEditResearchNoteReportView.NotesReportWrapper(); break;
                case ChartReportType.Tasks: res = new TasksReportWrapper(); break;
                case ChartReportType.DataErrors: res = new DataErrorsReportWrapper(); break;
                case ChartReportType.Timeline: res = new Views.TimelineReportWrapper(); break;
                case ChartReportType.Surname: res = new SurnameReportWrapper(); break;
                case ChartReportType.ListOfIndividuals: res = new ListOfIndividsReportWrapper(); break;
                case ChartReportType.Lds: res = new Views.PublishDetailsEditLdsReportView.LDSOReportWrapper(); break;
                case ChartReportType.LdsSummaryReport: res = new Views.PublishDetailsEditLdsReportView.LDSOSummaryReportWrapper(); break;
                case ChartReportType.FamilyGroup: res = new FamilyGroupReportWrapper(); break;
                case ChartReportType.Kinship: res = new Views.PublishDetailsEditKinshipReportView.KinshipReportWrapper(); break;
                case ChartReportType.Marriage: res = new Views.PublishDetailsEditMarriageReportView.MarriageReportWrapper(); break;
                case ChartReportType.Parentage: res = new Views.PublishDetailsEditParentageReportView.ParentageReportWrapper(); break;
                case ChartReportType.Descendancy: res = new Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportWrapper(); break;
                case ChartReportType.AncestorOutline: res = new Views.PublishDetailsEditDescendancyOutlineReportView.OutlineAncestorReportWrapper(); break;
                case ChartReportType.FamilyView: res = new FamilyViewReportWrapper(); break;
                case ChartReportType.PlaceDetail: res = new Views.PublishDetailsEditPlaceUsageReportView.PlaceUsageReportWrapper(); break;
                case ChartReportType.MediaItem: res = new MediaItemReportWrapper(); break;
                case ChartReportType.MediaAlbum: res = new Views.PublishDetailsEditPhotoAlbumlReportView.MediaAlbumReportWrapper(); break;
                case ChartReportType.MediaUsage: res = new Views.PublishDetailsEditMediaUsageReportView.MediaUsageReportWrapper(); break;
                case ChartReportType.MediaErrors: res = new VELBELIO.UI.PublishModule.Views.MediaErrorsReportWrapper(); break;
                case ChartReportType.SourceUsage: res = new Views.SourceUsageReportWrapper(); break;
                case ChartReportType.SourceBibliography: res = new Views.SourceBiblioReportWrapper(); break;
                case ChartReportType.SourceDocFacts: res = new Views.SourceDocFactsReportWrapper(); break;
                case ChartReportType.SourceUndocFacts: res = new Views.SourceUndocFactsReportWrapper(); break;
                case ChartReportType.Calendar: res = new Views.PublishDetailsEditCalendarReportView.CalendarReportWrapper(); break;
                case ChartReportType.TableOfContents: res = new Views.TOCReportWrapper(); break;
                case ChartReportType.Index: res = new Views.IndexReportWrapper(); break;
                case ChartReportType.RelationshipView: res = new RelationshipViewReportWrapper(); break;
                case ChartReportType.Placeholder: res = new Views.PlaceholderReportWrapper(); break;
            }

            if(res != null) {
                res.SetupSavedElements(options);
            }
            return res;
        }
    }
}
