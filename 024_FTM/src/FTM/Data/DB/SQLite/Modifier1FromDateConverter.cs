/*
 * Registers MODIFIER1_FROM_DATE, which returns the first date modifier as an integer. It falls
 * back to DateModifier.SpaceNone when the value is NULL or empty, or when its decoded date has no
 * year.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "MODIFIER1_FROM_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Modifier1FromDateConverter:SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return null;
            }

            int modifier1 = 0;

            // Non-text arguments are converted with ToString before decoding.
            var firstDate = args[0] != null ? args[0].ToString() : null;
            if (!string.IsNullOrEmpty(firstDate))
            {
                // The modifier is read from the text only after DecodeDate shows that a year is
                // present.
                if (DateExtensions.DecodeDate(firstDate).Year != null)
                {
                    modifier1 = DateExtensions.GetDateModifier1(firstDate);
                }
                else
                {
                    modifier1 = (int)DateModifier.SpaceNone;
                }
            }
            else
            {
                modifier1 = (int)DateModifier.SpaceNone;
            }

            return modifier1;
        }
    }
}
