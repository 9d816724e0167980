/*
 * Registers PERSON_TITLE_CONVERT, which rewrites a three-part '/'-separated value as "second,
 * first third".
 */
using System.Data.SQLite;
using System.Text;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunctionAttribute(Name = "PERSON_TITLE_CONVERT", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class PersonTitleConverter : SQLiteFunction
    {

        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 1 || !(args[0] is string))
            {
                return null;
            }

            var FullName = args[0].ToString();
            var sb = new StringBuilder();
            var NamePart = FullName.Split(new char[] { '/' });
            // The input is returned unchanged unless there are exactly three parts.
            if (NamePart.Length != 3)
            {
                return FullName;
            }
            var namePrefix = NamePart[0].Trim();
            var givenName = NamePart[1].Trim();
            var suffix = NamePart[2].Trim();

            // Nothing to do.
            if (givenName.Length == 0)
            {
                return FullName;
            }

            // Unlike the full-name converters, empty first or third parts are still appended with
            // their separators. For example, "Dr/Smith/" gives "Smith, Dr " with a trailing space.
            sb.Append(givenName);
            sb.Append(", ");
            sb.Append(namePrefix);
            sb.Append(' ');
            sb.Append(suffix);

            return sb.ToString();
        }
    }
}
