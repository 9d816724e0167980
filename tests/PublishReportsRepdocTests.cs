using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The report option models of the Publish workspace (019) as the preferred-settings lookup
    /// makes them.
    /// </summary>
    public class PublishReportsRepdocTests
    {
        // The LDS ordinance report lists people by name, then by the start of their marriages:
        // its options set both sort fields (they start empty in the included-items options).
        [Fact]
        public void LdsReportOptionsSortByNameThenMarriageStart()
        {
            var options = Assert.IsType<LdsReportOptions>(ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.LdsReportChartType, null));
            Assert.Equal(FactTypeID.Name, (int)options.ItemsToIncludeOptions.PrimarySortField.SortFieldFactTypeId);
            Assert.Equal(FactTypeID.Marriage, (int)options.ItemsToIncludeOptions.SecondarySortField.SortFieldFactTypeId);
            Assert.Equal(SortFactProperty.PropertyStart, options.ItemsToIncludeOptions.SecondarySortField.SortFactProperty);
        }
    }
}
