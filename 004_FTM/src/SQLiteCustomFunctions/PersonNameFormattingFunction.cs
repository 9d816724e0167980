/*
 * SQL FORMAT_PERSON_NAME(parameterId, columns..., aka, title, married) builds a display name for a
 * person row. The first argument is a GUID string that picks a FormattingFunctionParameter from
 * CustomFunctionParameterProvider. Its SentColumnsOrderedList names the columns passed next, and
 * the three trailing arguments are the also-called, title and married names. The precomputed
 * FullName or FullNameReversed column is the fallback; with format info and a pattern, the name is
 * rebuilt by FormatName or FormatNameReversed. Results are cached per descriptor by row ID.
 */
using FTM.Data.DF.Utils;
using TaldaTor.Shared;
using System;
using System.Data.SQLite;
using System.Linq;

namespace FTM.SQLiteCustomFunctions
{
    /// <summary>
    /// Arguments = -1 lets SQLite pass any number of arguments, so the count is checked against the
    /// descriptor at run time.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_PERSON_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class PersonNameFormattingFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            //первый аргумент здесь всегда id экземпляра FormattingParameter, который содержит в себе
            // имена столбцов, а т.же дополнительную информацию (если есть)
            if (args == null || args.Length < 2)
            {
                return null;
            }
            // получаем описатель параметров в кастомной функции, этот аргумент всегда первый
            var id = args[0] as string;
            if (!Guid.TryParse(id, out Guid parameterId))
                return null;
            
            // If the provider has no entry for the GUID, or the entry is not a
            // FormattingFunctionParameter, the result is null.
            if (!(CustomFunctionParameterProvider.Instance[parameterId] is FormattingFunctionParameter paramDescription))
                return null;

            // Проверяем количество отправленных доп. столбцов
            // columnsCount + 1 потому как первый аргумент всегда key на параметры             
            if (args.Length < paramDescription.SentColumnsOrderedList.Count + 4)
            {
                // The minimum is the GUID, every sent column and the three trailing names; for
                // example, 5 sent columns need at least 9 arguments.
                return null;
            }


            //Проверяем возможно ли использоать кэширование в данной кастомной функции и если да, получаем значенеи в кэше, при этом выходим.
            var idIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("ID", StringComparison.OrdinalIgnoreCase));
            // When no ID column was sent, idIndex is -1 and args[0], the GUID string, is read.
            // Convert.ToInt64 then throws FormatException and objectID stays null, which turns
            // caching off for this call. A DBNull ID throws InvalidCastException with the same
            // effect.
            long? objectID = null;
            try
            {
                objectID = Convert.ToInt64(args[idIndex + 1]);
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }

            // This is a one-entry cache kept on the shared descriptor. Consecutive calls with the
            // same row ID return the stored text even if their other arguments differ.
            if (objectID.HasValue && objectID == paramDescription.LastProccessedID)
                return paramDescription.LastProccessedResult;

            // Parameter must be a Tuple of format info and pattern. Any other type leaves both
            // values null, and the column text is returned unformatted.
            var personFormatInfo = (paramDescription.Parameter as Tuple<PersonFormatInfo, string>)?.Item1;
            var formatPattern = (paramDescription.Parameter as Tuple<PersonFormatInfo, string>)?.Item2;

            // Only "G" reads FullName; every other pattern, null included, reads FullNameReversed.
            var formulaName = formatPattern == "G" ? "FullName" : "FullNameReversed";
            string text;
            // A missing column aborts with null. A column that is present but null or DBNull gives
            // null text, and the call goes on.
            if (!TryGetValue<string>(paramDescription, args, formulaName, out text))
            {
                return null;
            }

            // Далее все варианты кастования просто ловят исключения и ничего не делают,
            // так как мы предлагаем именно такой результат
            if (!TryGetValue<string>(paramDescription, args, "GivenName", out string givenName))
                return text;

            
            // GivenName, FamilyName and NameSuffix must all be among the sent columns. If any is
            // missing, the fallback text is returned and the cache is left untouched.
            if (!TryGetValue<string>(paramDescription, args, "FamilyName", out string familyName))
                return text;

            
            if (!TryGetValue<string>(paramDescription, args, "NameSuffix", out string nameSuffix))
                return text;
                                    
            // The trailing names follow right after the sent columns: with 5 columns, aka is
            // args[6], title args[7] and married args[8]. A value that is not a string reads as
            // null.
            string akaName = args[paramDescription.SentColumnsOrderedList.Count + 1] as string;                        
            string titleName = args[paramDescription.SentColumnsOrderedList.Count + 2] as string; 
            string marriedName = args[paramDescription.SentColumnsOrderedList.Count + 3] as string;
            
            // Formatting runs only with format info and a non-empty pattern; otherwise text keeps
            // the column value.
            if (personFormatInfo != null && string.IsNullOrEmpty(formatPattern) == false)
            {
                try
                {
                    // A NotImplementedException from either formatter leaves text as the column
                    // value.
                    text = formatPattern == "G"
                        ? FormatName(givenName, familyName, nameSuffix, akaName, titleName, marriedName, personFormatInfo.Options)
                        : FormatNameReversed(givenName, familyName, nameSuffix, akaName, titleName, marriedName, personFormatInfo.Options);
                }
                catch (NotImplementedException) { }
            }
            // Any call with a parsed ID updates the cache, whether text came from formatting or
            // from the fallback column.
            if (objectID.HasValue)
            {
                paramDescription.LastProccessedID = objectID.Value;
                paramDescription.LastProccessedResult = text;
            }
            return text;
        }

        /// <summary>
        /// Formats the string representation of this Name with respect to our personal preferences
        /// </summary>    
        public string FormatName(string givenName, string familyName, string nameSuffix, string akaName, string titleName, string marriedName, PersonFormatInfo.FormatOptions formatOptions)
        {
            bool qualifiersInName = (formatOptions & PersonFormatInfo.FormatOptions.QualifiersInNames) != 0;
            bool akaNameInName = (formatOptions & PersonFormatInfo.FormatOptions.AlsoCalledNames) != 0;
            bool includeMarriedName = (formatOptions & PersonFormatInfo.FormatOptions.IncludeMarriedNames) != 0;

            // Each part is appended with a leading space and the result is trimmed, so absent
            // parts leave no stray blanks. Example: title Dr, given John, aka Jack, family Smith
            // and suffix Jr, with the qualifier and also-called options, give Dr John "Jack" Smith
            // Jr.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty(titleName) & qualifiersInName)
                builder.Append(titleName);

            if (!string.IsNullOrEmpty(givenName))
                builder.Append(" " + givenName);

            if (!string.IsNullOrEmpty(akaName) & akaNameInName)
                builder.Append(" \"" + akaName + "\"");

            if (!string.IsNullOrEmpty(familyName))
                builder.Append(" " + familyName);

            // Here the married name follows the family name, while FormatNameReversed puts it
            // first.
            if (!string.IsNullOrEmpty(marriedName) & includeMarriedName)
                builder.Append(" " + marriedName);

            if (!string.IsNullOrEmpty(nameSuffix))
                builder.Append(" " + nameSuffix);

            return builder.ToString().Trim();
        }

        /// <summary>
        /// Formats the string representation of this Name with formatOptions (Last, First Nickname Suffix) 
        /// </summary> 
        public string FormatNameReversed(string givenName, string familyName, string nameSuffix, string akaName, string titleName, string marriedName, PersonFormatInfo.FormatOptions formatOptions)
        {            
            bool qualifiersInName = ((formatOptions & PersonFormatInfo.FormatOptions.QualifiersInNames) != 0);
            bool akaNameInName = ((formatOptions & PersonFormatInfo.FormatOptions.AlsoCalledNames) != 0);
            bool includeMarriedName = (formatOptions & PersonFormatInfo.FormatOptions.IncludeMarriedNames) != 0;

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // A used married name leads the result, and the family name then moves behind the
            // given and also-called names.
            bool usemarriedName = !string.IsNullOrEmpty(marriedName) & includeMarriedName;

            if (usemarriedName)
                builder.Append(marriedName);
            else if (!string.IsNullOrEmpty(familyName))
                builder.Append(familyName);

            bool usetitleName = !string.IsNullOrEmpty(titleName) & qualifiersInName;

            // With a title, the comma comes before the title and no comma follows it. Example:
            // family Smith, title Dr, given John and suffix Jr give Smith, Dr John Jr.
            if (usetitleName)
            {
                if (builder.Length > 0) builder.Append(", ");
                builder.Append(titleName);
            }

            if (!string.IsNullOrEmpty(givenName))
            {
                // A comma is added only when something precedes the given name and no title
                // supplied one. Without the title option the example above gives Smith, John Jr.
                if (!usetitleName && builder.Length > 0) builder.Append(",");
                builder.Append(" " + givenName);
            }

            if (!string.IsNullOrEmpty(akaName) & akaNameInName)
                builder.Append(" \"" + akaName + "\"");

            // Example with married name Jones included: Jones, John Smith Jr.
            if (!string.IsNullOrEmpty(familyName) & usemarriedName)
                builder.Append(" " + familyName);

            if (!string.IsNullOrEmpty(nameSuffix))
                builder.Append(" " + nameSuffix);

            return builder.ToString().Trim();
        }

        /// <summary>Удобная обертка, чтобы каждый метод не лез в параметры</summary>
        /// <returns>true, если найден указанный столбец, иначе - false</returns>
        private static bool TryGetValue<T>(FormattingFunctionParameter paramDescription, object[] args, string columnTitle, out T value)
        {
            // Columns are matched case-insensitively and the first match wins; the value sits at
            // columnIndex + 1 because args[0] holds the GUID.
            var columnIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals(columnTitle, StringComparison.OrdinalIgnoreCase));
            if (columnIndex < 0)
            {
                value = default(T);
                return false;
            }
            // Null, DBNull and values of another type all give default(T) yet still return true. A
            // false result therefore means only that the column was not sent.
            if (args[columnIndex + 1] != null && Convert.DBNull.Equals(args[columnIndex + 1]) == false)
            {
                try
                {
                    value = (T)args[columnIndex + 1];
                }
                catch
                {
                    value = default(T);
                }
            }
            else
            {                    
                //на тот случай, если значение столбца отсутствует и спрашивать его, значит тем более ничего не формировать
                value = default(T);
            }
            return true;
        }
    }
}
