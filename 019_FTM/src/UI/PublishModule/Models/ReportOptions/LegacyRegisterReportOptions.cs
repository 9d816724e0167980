/*
 * Fixes the legacy genealogy options to the Register report type and titles the report with the
 * person's formatted name; generations, fonts and XML handling come from the shared base.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class LegacyRegisterReportOptions : LegacyGenealogyReportOptions
    {
        public LegacyRegisterReportOptions() : base()
        {
            this.chartReportType = ChartReportType.ReportsLegacyRegister;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            string displayName = ReportUtils.FormatPersonName(person, ReportUtils.GetNameOptions(this.itemsToIncludeOptions.IncludedItemsList));

            return string.Format(GlobalStrings.LegacyRegisterReportFor, displayName);
        }

        public override object Clone()
        {
            LegacyRegisterReportOptions clone;

            lock (this.lockObject)
            {
                clone = new LegacyRegisterReportOptions();
                // The new instance starts with base defaults, which Set then overwrites from this
                // one while this object's lock is held.
                clone.Set(this);
            }

            return clone;
        }
    }
}
