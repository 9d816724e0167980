using System.Data.SQLite;
using System.IO;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions
{
    /// <summary>
    /// IS_FILE_EXIST(path): whether a file exists at the path; NULL, non-text or blank paths give
    /// false.
    /// </summary>
    [SQLiteFunction(Name = "IS_FILE_EXIST", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class IsFileExistFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1 || !(args[0] is string path) || string.IsNullOrWhiteSpace(path))
            {
                return false;
            }
            return File.Exists(path);
        }
    }
}
