/*
 * SQL FTM_ArrayContains(arrayId, value) returns null for bad arguments and 0 when no set has that
 * name. Otherwise it returns the boolean from HashSet.Contains.
 */
using FTM.Data.DF.Utils;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "FTM_ArrayContains", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class FTMArrayContainsFunction : SQLiteFunction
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

            // GetArray does not create a set, so a lookup of an unknown id leaves the storage
            // unchanged.
            var array = FTMArraysStorage.GetArray(arrayId);
            if (array == null)
                return 0;
            
            lock (array)
            {
                return array.Contains(id.Value);
            }
        }
    }
}
