/*
 * Registers SORT1_FROM_DATE, which returns a sort value for a date and always returns a value for
 * one argument.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "SORT1_FROM_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Sort1FromDateConverter:SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return null;
            }

            var date = args[0] != null ? args[0].ToString() : null;
            uint? sortDate = null;
            var dt = DateExtensions.DecodeDate(date);
            if (dt != null)
            {
                // A date with no year is re-encoded with SDNDate.MaxYear while keeping its month
                // and day, so its sort value comes from that year.
                if (! dt.Year.HasValue)
                {
                    dt = Date.CreateInstance(SDNDate.Encode(SDNDate.MaxYear, dt.Month,
                        dt.Day, DateModifier.SpaceNone));
                }
                sortDate = dt.SortDate;
            }

            // NULL or undecodable input falls back to MaxYear, 31 December, encoded without a
            // modifier.
            if(!sortDate.HasValue)
            {
                sortDate = SDNDate.Encode(SDNDate.MaxYear, 12, 31, DateModifier.SpaceNone);
            }

            return sortDate.Value;
        }
    }
}
