/*
 * Registers the SQL scalar function PERSON_FULL_NAME_CONVERT, which splits a value on '/' into
 * three trimmed parts and joins the non-empty ones in order with single spaces.
 */
using System.Data.SQLite;
using System.Text;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "PERSON_FULL_NAME_CONVERT", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class FullNameConverter : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            // SQL NULL and any non-text argument give null.
            if (args == null || args.Length != 1 || !(args[0] is string))
            {
                return null;
            }

            var FullName = args[0].ToString();
            var sb = new StringBuilder();
            var NamePart = FullName.Split(new char[] { '/' });
            // Values with other than exactly three parts are returned unchanged, e.g. "John
            // Smith".
            if (NamePart.Length != 3)
            {
                return FullName;
            }
            var namePrefix = NamePart[0].Trim();
            var givenName = NamePart[1].Trim();
            var suffix = NamePart[2].Trim();

            // Example: " John / Smith / Jr " becomes "John Smith Jr", and "/Smith/" becomes
            // "Smith".
            if (namePrefix.Length > 0)
            {
                sb.Append(namePrefix);
            }
            if (givenName.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(givenName);
            }
            if (suffix.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(suffix);
            }
            
            return sb.ToString();
        }
    }
}
