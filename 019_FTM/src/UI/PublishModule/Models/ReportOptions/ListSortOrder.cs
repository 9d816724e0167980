/*
 * Sort orders for lists: by month and day, or two year-month-day variants.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public enum ListSortOrder
    {
        MonthDay, YearMonthDay1, YearMonthDay2
    }
}
