/*
 * Registers REGEXP as a two-argument SQLite function that matches case-insensitively.
 */
using System;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace FTM.SQLiteCustomFunctions
{
    #region Regular expression matching

    /// <summary>
    /// A user defined REGEXP function
    /// </summary>
    [SQLiteFunction(Name = "REGEXP", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class RegexpFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // SQLite evaluates X REGEXP Y as REGEXP(Y, X), so args[0] is the pattern.
            return Regex.IsMatch(Convert.ToString(args[1]), Convert.ToString(args[0]), RegexOptions.IgnoreCase);
        }
    }

    #endregion
}
