/*
 * SQL FORMAT_PLACE_NAME_SIMPLE(name) decodes a stored place name and returns its string form.
 * Blank input, and input for which DecodePlaceName throws, is returned unchanged.
 */
using TaldaTor.Shared;
using System;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    [SQLiteFunction(Name = "FORMAT_PLACE_NAME_SIMPLE", Arguments = 1, FuncType = FunctionType.Scalar)]
    public class PlaceNameFormattingSimpleFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            var name = Convert.ToString(args[0]);
            if (string.IsNullOrWhiteSpace(name))
                return name;

            // Starting from the raw name lets a failed decode fall back to it.
            string formattedName = name;
            try
            {
                formattedName = PlaceNameExtensions.DecodePlaceName(name).ToString();
            }
            catch (Exception) { /*игнорируем некорректные данные*/}

            return formattedName;
        }
    }
}
