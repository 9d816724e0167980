using System.Collections.Generic;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The report option models of the Publish workspace (019) as the preferred-settings lookup
    /// makes them.
    /// </summary>
    public class PublishReportsRepdocTests : TreeFileTestBase
    {
        public PublishReportsRepdocTests() : base("PublishReportsRepdoc") { }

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

        // The list of individuals sorted by birth date, youngest to oldest (the second year, month,
        // day order): births in one year are ordered by month and day the same way as the years.
        [Fact]
        public void BirthsSortedYoungestToOldestWithinAYearToo()
        {
            var dm = Open(true);
            IFact Born(string name, int year, int month, int day)
            {
                var person = dm.People.Create(new PersonData { Name = new PersonName(name), Sex = Sex.Male });
                return ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(FactTypeID.Birth), null,
                    Date.CreateInstance(SDNDate.Encode(year, month, day)), null));
            }
            var births = new List<IFact> { Born("Tom /Lee/", 1850, 3, 1), Born("Ned /Lee/", 1849, 12, 25), Born("Abe /Lee/", 1851, 1, 1), Born("Sam /Lee/", 1850, 7, 4) };

            births.Sort((x, y) => ReportComparerUtil.CompareDateByYearMonthDay(x, y, true));

            Assert.Equal(new[] { 1851, 1850, 1850, 1849 }, births.Select(f => f.Date.Year.Value));
            Assert.Equal(new[] { 1, 7, 3, 12 }, births.Select(f => f.Date.Month.Value));
        }
    }
}
