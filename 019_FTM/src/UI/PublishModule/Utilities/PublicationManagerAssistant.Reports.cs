using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Charting.Shared.Models;
using FTM.Data;

namespace FTM.UI.PublishModule.Utilities
{
    public partial class PublicationManagerAssistant
    {
        /// <summary>
        /// Builds a report for a book and saves it through pubManAss.Create. It therefore returns
        /// null in read-only mode and raises the saved event otherwise.
        /// </summary>
        public static IPublication CreateReportForBook(
            ChartReportType type,
            IPerson rootPerson,
            BookProperties bookProperties,
            PublicationManagerAssistant pubManAss,
            DataManager dataManager
            )
        {
            BaseReportOptions reportOptions = BaseReportOptions.GenerateReportOptionsForBook(Models.ChartReportTypeInfo.MapReportOptionsType(type), rootPerson, bookProperties, pubManAss, dataManager);
            // Set before GetXml, so the saved XML carries this root person.
            reportOptions.RootPerson = rootPerson;

            PersistableReport report = new PersistableReport(reportOptions);

            PublicationData pubData = new PublicationData();
            pubData.Name = ReportUtils.GetSuggestedReportSaveNameForABook(reportOptions.ChartReportType, rootPerson);
            pubData.Category = PublicationCategory.Report;
            pubData.Attributes = PublicationAttributes.BookItem;
            pubData.Type = reportOptions.ReportTypeName;
            pubData.Xml = report.GetXml();

            return pubManAss.Create(pubData);
        }
    }
}
