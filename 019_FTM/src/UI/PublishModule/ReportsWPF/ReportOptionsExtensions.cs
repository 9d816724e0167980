/*
 * Turns saved report options into the report wrapper that matches their ChartReportType and loads
 * the saved elements into it. A switch picks the wrapper type, and SetupSavedElements then
 * receives the same options object. Report types the switch does not list produce null, so callers
 * must handle a null wrapper.
 */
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
        /// Reading options.ChartReportType throws NullReferenceException when options is null.
        /// </summary>
        public static ReportWrapper CreateReportWrapper(this BaseReportOptions options) {
            ReportWrapper res = null;
            switch(options.ChartReportType) {
                case ChartReportType.Ancestor: res = new AncestorReportWrapper(); break;
                // Descendant, DescendantOld and DescendantChart all map to
                // DescendantReportWrapper, so these three types are told apart only by the options
                // passed to it.
                case ChartReportType.Descendant: res = new DescendantReportWrapper(); break;
                case ChartReportType.DescendantOld: res = new DescendantReportWrapper(); break;
                case ChartReportType.DescendantChart: res = new DescendantReportWrapper(); break;
                // Several wrappers are nested classes of their edit views and are reached through
                // the view class name.
                case ChartReportType.Individual: res = new Views.PublishDetailsEditIndividualReportView.IndividualReportWrapper(); break;
                case ChartReportType.CustomReportChartType: res = new Views.PublishDetailsEditCustomReportView.CustomReportWrapper(); break;
                case ChartReportType.ReportsResearchNote: res = new Views.PublishDetailsEditResearchNoteReportView.NotesReportWrapper(); break;
                case ChartReportType.TaskList: res = new TasksReportWrapper(); break;
                case ChartReportType.DataErrorsChartType: res = new DataErrorsReportWrapper(); break;
                case ChartReportType.Timeline: res = new Views.TimelineReportWrapper(); break;
                case ChartReportType.Surname: res = new SurnameReportWrapper(); break;
                case ChartReportType.ListOfIndividuals: res = new ListOfIndividsReportWrapper(); break;
                case ChartReportType.LdsReportChartType: res = new Views.PublishDetailsEditLdsReportView.LDSOReportWrapper(); break;
                case ChartReportType.LdsSummary: res = new Views.PublishDetailsEditLdsReportView.LDSOSummaryReportWrapper(); break;
                case ChartReportType.FamilyGroupSheet: res = new FamilyGroupReportWrapper(); break;
                case ChartReportType.KinshipReport: res = new Views.PublishDetailsEditKinshipReportView.KinshipReportWrapper(); break;
                case ChartReportType.MarriageReportChartType: res = new Views.PublishDetailsEditMarriageReportView.MarriageReportWrapper(); break;
                case ChartReportType.ReportsParentage: res = new Views.PublishDetailsEditParentageReportView.ParentageReportWrapper(); break;
                case ChartReportType.OutlineDescendant: res = new Views.PublishDetailsEditDescendancyOutlineReportView.OutlineDescendantReportWrapper(); break;
                case ChartReportType.OutlineAncestor: res = new Views.PublishDetailsEditDescendancyOutlineReportView.OutlineAncestorReportWrapper(); break;
                case ChartReportType.FamilyView: res = new FamilyViewReportWrapper(); break;
                // PlaceReportA maps to the place usage wrapper, and SourceReportA further down
                // maps to the source usage wrapper.
                case ChartReportType.PlaceReportA: res = new Views.PublishDetailsEditPlaceUsageReportView.PlaceUsageReportWrapper(); break;
                case ChartReportType.MediaItemChartType: res = new MediaItemReportWrapper(); break;
                case ChartReportType.ReportsPhotoAlbum: res = new Views.PublishDetailsEditPhotoAlbumlReportView.MediaAlbumReportWrapper(); break;
                case ChartReportType.MediaUsageChartType: res = new Views.PublishDetailsEditMediaUsageReportView.MediaUsageReportWrapper(); break;
                case ChartReportType.MediaErrors: res = new VELBELIO.UI.PublishModule.Views.MediaErrorsReportWrapper(); break;
                case ChartReportType.SourceReportA: res = new Views.SourceUsageReportWrapper(); break;
                case ChartReportType.SourceBibliography: res = new Views.SourceBiblioReportWrapper(); break;
                case ChartReportType.DocumentedFacts: res = new Views.SourceDocFactsReportWrapper(); break;
                case ChartReportType.UnDocumentedEvents: res = new Views.SourceUndocFactsReportWrapper(); break;
                case ChartReportType.CalendarReportChartType: res = new Views.PublishDetailsEditCalendarReportView.CalendarReportWrapper(); break;
                case ChartReportType.TableOfContents: res = new Views.TOCReportWrapper(); break;
                // BookIndex and TableOfContents each get their own wrapper, as does the
                // Placeholder type at the end.
                case ChartReportType.BookIndex: res = new IndexReportWrapper(); break;
                case ChartReportType.ReportsRelationship: res = new RelationshipViewReportWrapper(); break;
                case ChartReportType.Placeholder: res = new PlaceholderReportWrapper(); break;
            }

            // Saved elements are loaded only when a wrapper was created; an unlisted type skips
            // this step and returns null.
            if(res != null) {
                res.SetupSavedElements(options);
            }
            return res;
        }
    }
}
