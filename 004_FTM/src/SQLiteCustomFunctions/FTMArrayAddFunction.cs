/*
 * SQL FTM_ArrayAdd(arrayId, value) adds an integer to the named in-memory set, creating the set on
 * first use, and returns 1. It returns null for an empty id or when ToNInt64 yields no value.
 */
using FTM.Data.DF.Utils;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "FTM_ArrayAdd", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class FTMArrayAddFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length != 2)
                return null;

            var arrayId = args[0] as string;
            if (string.IsNullOrEmpty(arrayId))
                return null;

            var id = args[1].ToNInt64();
            if (id.HasValue == false)
                return null;

            var array = FTMArraysStorage.CreateArray(arrayId);
            // The lock on the set serializes this Add with Contains calls on the same set.
            lock (array)
            {
                array.Add(id.Value);
            }
            return 1;
        }
    }
}
