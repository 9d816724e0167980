/*
 * Registers PERSON_NAME_SUFFIX_CONVERT, which returns the trimmed third '/'-separated part.
 */
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "PERSON_NAME_SUFFIX_CONVERT", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class NameSuffixConverter : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1 || !(args[0] is string))
            {
                return null;
            }

            var FullName = args[0].ToString();
            var NamePart = FullName.Split(new char[] { '/' });
            // Parts after the third are ignored, and fewer than three parts give null. For
            // example, "John/Smith/Jr" gives "Jr".
            if (NamePart.Length > 2)
            {
                return NamePart[2].Trim();
            }

            return null;
        }
    }
}
