/*
 * SQL PARTIAL_EQUALITY(a, b) returns 1 when the shorter string equals the start of the longer one,
 * compared ordinally and case-sensitively. It returns 0 otherwise, or when either is null or
 * empty.
 */
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "PARTIAL_EQUALITY", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class PartialEquality : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            bool ret = false;
            if (args != null && args.Length == 2)
            {
                var str1 = args[0] != null ? args[0].ToString() : null;
                var str2 = args[1] != null ? args[1].ToString() : null;
                if(!string.IsNullOrEmpty(str1) && !string.IsNullOrEmpty(str2))
                {
                    // Example: Smith and Smithson give minLen 5, both prefixes are Smith, and the
                    // result is 1.
                    var minLen = System.Math.Min(str1.Length, str2.Length);                
                    ret = (str1.Substring(0, minLen).Equals(str2.Substring(0, minLen)));
                }
            }

            return ret == true ? 1 : 0;
        }
    }
}
