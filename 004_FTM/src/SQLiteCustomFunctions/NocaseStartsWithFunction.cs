/*
 * SQL STARTSWITH(prefix, str) tests whether the second argument starts with the first, ordinally
 * and ignoring case; STARTSWITH('ab','ABc') is true.
 */
using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "STARTSWITH", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class NocaseStartsWithFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {            
            if (args == null || args.Length == 0)
                return false;

            // Convert.ToString turns null into an empty string, and an empty prefix matches any
            // string.
            var prefix = Convert.ToString(args[0]);
            var str = Convert.ToString(args[1]);
            
            return str.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
