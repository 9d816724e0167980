using FTM.Data.DF.Utils;
using TaldaTor.Shared;
using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    /// <summary>
    /// Takes any number of arguments. Argument 0 is the GUID string of a registered
    /// FormattingFunctionParameter, and the rest follow SentColumnsOrderedList in order, offset by
    /// one.
    /// </summary>
    [SQLiteFunction(Name = "FORMAT_PLACE_NAME", Arguments = -1, FuncType = FunctionType.Scalar)]
    public class PlaceNameFormattingFunction : SQLiteFunction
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
            // Returns NULL when the key is not a GUID or is not registered as a
            // FormattingFunctionParameter.
            if (!Guid.TryParse(id, out Guid parameterId))
                return null;
            
            if (!(CustomFunctionParameterProvider.Instance[parameterId] is FormattingFunctionParameter paramDescription))
                return null;

            // Проверяем количество отправленных доп. столбцов
            // columnsCount + 1 потому как первый аргумент всегда key на параметры             
            if (args.Length < paramDescription.SentColumnsOrderedList.Count + 1)
            {
                // One slot per listed column plus the leading key is required.
                return null;
            }
            
            //Проверяем возможно ли использоать кэширование в данной кастомной функции и если да, получаем значенеи в кэше, при этом выходим.
            var idIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals("ID", StringComparison.OrdinalIgnoreCase));
            // Without an ID column, FindIndex gives -1, so args[0] is read. The GUID text throws
            // FormatException there, and caching stays off.
            long? objectID = null;
            try
            {
                objectID = Convert.ToInt64(args[idIndex + 1]);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException)
            {
            }

            // Only the last processed row is cached per parameter, so this shortcut helps only
            // when the same ID arrives in consecutive calls.
            if (objectID.HasValue && objectID == paramDescription.LastProccessedID)
                return paramDescription.LastProccessedResult;

            // A missing Name column yields NULL. A NULL value in that column is allowed and passes
            // through as null.
            if (!TryGetValue<string>(paramDescription, args, "Name", out string name))
                return null;
            
            string formattedName = null;
            // If decoding fails, the raw name is returned.
            if (!string.IsNullOrEmpty(name))
            {
                try
                {
                    formattedName = PlaceNameExtensions.DecodePlaceName(name).ToString();                    
                }
                catch (Exception) {/*игнорируем некорректные данные*/}
            }
            
            // The cache stores exactly what is returned, so a cache hit matches an uncached call.
            if(objectID.HasValue)
            {
                paramDescription.LastProccessedID = objectID.Value;
                paramDescription.LastProccessedResult = formattedName ?? name;
            }
            return formattedName ?? name;
        }

        /// <summary>Удобная обертка, чтобы каждый метод не лез в параметры</summary>
        /// <returns>true, если найден указанный столбец, иначе - false</returns>
        private static bool TryGetValue<T>(FormattingFunctionParameter paramDescription, object[] args, string columnTitle, out T value)
        {
            // Returns false only when the column is not listed. NULL, DBNull or a value of another
            // type gives default(T) but still returns true.
            var columnIndex = paramDescription.SentColumnsOrderedList.FindIndex(val => val.Equals(columnTitle, StringComparison.OrdinalIgnoreCase));
            if (columnIndex < 0)
            {
                value = default(T);
                return false;
            }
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
                value = default(T);
            }
            return true;
        }
    }
}
