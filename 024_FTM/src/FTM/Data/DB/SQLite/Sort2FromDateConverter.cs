/*
 * Registers SORT2_FROM_DATE, which returns the sort value of a range's end date.
 */
using TaldaTor.Shared;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "SORT2_FROM_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Sort2FromDateConverter:SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return null;
            }

            var date = args[0] != null ? args[0].ToString() : null;
            uint? sortDate = null;
            // Anything that does not decode to a DateRange, such as a single date, gives SQL NULL.
            var dt = DateExtensions.DecodeDate(date) as DateRange;
            if (dt != null)
            {
                sortDate = ((Date)dt.End).SortDate;
            }
            return sortDate;
        }
    }
}
