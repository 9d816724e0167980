/*
 * Registers MODIFIER2_FROM_DATE, which returns the second date modifier only when the text decodes
 * to a DateRange. Single dates and non-text arguments give SQL NULL.
 */
using TaldaTor.Shared;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "MODIFIER2_FROM_DATE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class Modifier2FromDateConverter:SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1 || !(args[0] is string))
            {
                return null;
            }

            var date = args[0].ToString();
            int? modifier2 = null;
            if(DateExtensions.DecodeDate(date)is DateRange)
            {
                modifier2 = DateExtensions.GetDateModifier2(date);
            }
            
            return modifier2;

        }
    }
}
