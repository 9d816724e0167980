/*
 * Declares an empty class with no fields, members or behavior of its own.
 */
namespace FTM.Reports.Data
{
    public class ReportItemProxy
    {
    }
}
