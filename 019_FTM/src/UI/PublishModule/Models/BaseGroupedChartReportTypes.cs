using System;
using System.Collections.Generic;

using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models
{
    /// <summary>
    /// The built-in chart, report and book types of each group of the Publish list.
    /// </summary>
    public static class BaseGroupedChartReportTypes
    {
        /// <summary>
        /// The types listed under the group (the group ChartReportTypeInfo maps each type to), in
        /// the order of the type enumeration; none for a group no type maps to.
        /// </summary>
        public static IList<ChartReportType> GroupsMembers(ChartReportGroup group)
        {
            List<ChartReportType> members = new List<ChartReportType>();
            foreach (ChartReportType type in Enum.GetValues(typeof(ChartReportType)))
            {
                if (ChartReportTypeInfo.MapChartReportGroup(type) == group)
                {
                    members.Add(type);
                }
            }
            return members;
        }
    }
}
