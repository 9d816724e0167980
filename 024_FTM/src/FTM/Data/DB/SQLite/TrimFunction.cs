/*
 * Registers TRIM_UNICODE, which returns its single text argument with Unicode white space trimmed
 * from both ends, and NULL for any other input.
 */
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite;

[SQLiteFunction(Name = "TRIM_UNICODE", Arguments = 1, FuncType = FunctionType.Scalar)]
public class TrimFunction : SQLiteFunction
{
    public override object Invoke(object[] args)
    {
        return args == null || args.Length != 1 || args[0] is not string text
               ? null
               : text.ToString().Trim();
    }
}
