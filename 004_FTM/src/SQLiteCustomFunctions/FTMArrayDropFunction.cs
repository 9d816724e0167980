/*
 * SQL FTM_ArrayDrop(arrayId) removes the named set from the shared storage. It returns 1 if the
 * set existed, 0 if not, and null for a missing or empty id.
 */
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "FTM_ArrayDrop", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class FTMArrayDropFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length != 1)
                return null;

            var arrayId = args[0] as string;
            if (string.IsNullOrEmpty(arrayId))
                return null;
            
            return FTMArraysStorage.DropArray(arrayId) == true ? 1 : 0;
        }
    }
}
