using System.Data.SQLite;
using System.Text;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions
{
    /// <summary>
    /// SEARCH_BYTES(data, pattern): whether the byte sequence of pattern occurs in data. Text
    /// arguments are taken as their UTF-8 bytes; NULL or an empty pattern gives false.
    /// </summary>
    [SQLiteFunction(Name = "SEARCH_BYTES", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class SearchBytesFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return false;
            }
            var data = ToBytes(args[0]);
            var pattern = ToBytes(args[1]);
            if (data == null || pattern == null || pattern.Length == 0 || pattern.Length > data.Length)
            {
                return false;
            }
            for (var start = 0; start <= data.Length - pattern.Length; start++)
            {
                var i = 0;
                while (i < pattern.Length && data[start + i] == pattern[i])
                {
                    i++;
                }
                if (i == pattern.Length)
                {
                    return true;
                }
            }
            return false;
        }

        private static byte[] ToBytes(object value)
        {
            return value is byte[] bytes ? bytes : value is string text ? Encoding.UTF8.GetBytes(text) : null;
        }
    }
}
