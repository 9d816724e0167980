using System;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The text a saved publication stores as its type, and back: a chart or report type is
    /// stored by its name.
    /// </summary>
    public class BasePublicationType
    {
        public static string TypeString(ChartReportType type)
        {
            return type.ToString();
        }

        /// <summary>
        /// A stored type that names no chart or report type (empty, or from another version) is
        /// Unknown.
        /// </summary>
        public static ChartReportType Type(string typeString)
        {
            ChartReportType type;
            if (!string.IsNullOrEmpty(typeString) && Enum.TryParse(typeString, false, out type) && Enum.IsDefined(typeof(ChartReportType), type))
            {
                return type;
            }
            return ChartReportType.Unknown;
        }
    }
}
