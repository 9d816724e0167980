/*
 * Registers IS_GUID_VALID, which returns true only when its first argument is a non-blank string
 * that Guid.TryParse accepts. Missing, NULL, non-text or whitespace input returns false.
 */
using System;
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunctionAttribute(Name = "IS_GUID_VALID", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsGuidValid : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return false;
            }

            var guidStr = args[0] as string;

            if(string.IsNullOrWhiteSpace(guidStr))
            {
                return false;
            }

            Guid guid;
            return Guid.TryParse(guidStr, out guid);
        }
    }
}
