/*
 * Registers PERSON_GIVEN_NAME_CONVERT, which returns the trimmed first '/'-separated part.
 */
using System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "PERSON_GIVEN_NAME_CONVERT", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class GivenNameConverter : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1 || !(args[0] is string))
            {
                return null;
            }

            var FullName = args[0].ToString();
            var NamePart = FullName.Split(new char[] { '/' });
            // A value without any '/' gives null. For example, "John" gives null while
            // "John/Smith/" gives "John".
            if (NamePart.Length < 2)
            {
                return null;
            }
            
            return NamePart[0].Trim();
            
        }
    }
}
