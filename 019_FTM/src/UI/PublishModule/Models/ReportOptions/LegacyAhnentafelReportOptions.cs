/*
 * Fixes the legacy genealogy options to the Ahnentafel report type and titles the report with the
 * person's formatted name; the default of four generations, the fonts and the XML round trip all
 * come from the shared base.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Class for common report options for Legacy Ahnentafel Reports.
    /// </summary>
    public sealed class LegacyAhnentafelReportOptions : LegacyGenealogyReportOptions
    {
        public LegacyAhnentafelReportOptions() : base()
        {
            this.chartReportType = ChartReportType.ReportsLegacyAhnentafel;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            string displayName = ReportUtils.FormatPersonName(person, ReportUtils.GetNameOptions(this.itemsToIncludeOptions.IncludedItemsList));

            return string.Format(GlobalStrings.LegacyAhnentafelReportFor, displayName);
        }

        public override object Clone()
        {
            LegacyAhnentafelReportOptions clone;

            lock (this.lockObject)
            {
                clone = new LegacyAhnentafelReportOptions();
                // Set copies the base settings, generations and the preparer flag, then rebuilds
                // the clone's derived body fonts.
                clone.Set(this);
            }

            return clone;
        }
    }
}
