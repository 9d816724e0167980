using System.Data.SQLite;
using System.IO;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions
{
    /// <summary>
    /// IS_FILE_NOT_EMPTY_AND_EXIST(path): whether a file exists at the path and holds at least one
    /// byte.
    /// </summary>
    [SQLiteFunction(Name = "IS_FILE_NOT_EMPTY_AND_EXIST", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsFileNotEmptyAndExistFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1 || !(args[0] is string path) || string.IsNullOrWhiteSpace(path))
            {
                return false;
            }
            var file = new FileInfo(path);
            return file.Exists && file.Length > 0;
        }
    }
}
