using System;
using System.Data.SQLite;

namespace FTM.Data.DF.Utils.CustomFunctions
{
    /// <summary>
    /// ARE_FILE_NAMES_EQUAL(a, b): whether two file paths name the same file as Windows compares
    /// them: case is ignored, '/' and '\' are the same separator and surrounding spaces do not
    /// count. NULL on either side gives false.
    /// </summary>
    [SQLiteFunction(Name = "ARE_FILE_NAMES_EQUAL", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class AreFileNamesEqualFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 2 || !(args[0] is string first) || !(args[1] is string second))
            {
                return false;
            }
            return string.Equals(Normalize(first), Normalize(second), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string path)
        {
            return path.Trim().Replace('/', '\\');
        }
    }
}
