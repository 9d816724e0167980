/*
 * Registers PERSON_FULL_NAME_REVERSED_CONVERT, which turns a three-part '/'-separated value into
 * "second, first third". Empty parts are skipped along with their separators. Values that are not
 * text give null, and values without exactly three parts are returned unchanged.
 */
using System.Data.SQLite;
using System.Text;

namespace FTM.Data.DB.SQLite
{
    [SQLiteFunction(Name = "PERSON_FULL_NAME_REVERSED_CONVERT", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class FullNameReversedConverter : SQLiteFunction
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
            if (NamePart.Length != 3)
            {
                return FullName;
            }
            var namePrefix = NamePart[0].Trim();
            var givenName = NamePart[1].Trim();
            var suffix = NamePart[2].Trim();

            if (givenName.Length > 0)
            {
                sb.Append(givenName);
                // The comma follows the second part only when another part will follow it.
                if (namePrefix.Length > 0 || suffix.Length > 0)
                {
                    sb.Append(",");
                }
            }
            // Example: "John/Smith/Jr" becomes "Smith, John Jr", "John/Smith/" becomes "Smith,
            // John", and "/Smith/" becomes "Smith".
            if (namePrefix.Length > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(namePrefix);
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
