using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    #region Reverts case

    /// <summary>
    /// A user defined TO_LOWER function
    /// </summary>
    [SQLiteFunction(Name = "TO_LOWER", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class ToLowerFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            var str = args[0] is DBNull ? null : Convert.ToString(args[0]);
            if (str == null) { return (null); } //null values bubble their way up
            // Lowercases with current-culture rules, so the result can vary with the machine's
            // locale.
            return (str.ToLower());
        }
    }

    #endregion
}
