using System;
using System.Data.SQLite;
using TaldaTor.Shared;

namespace FTM.Data.DF.Utils.CustomFunctions
{
    /// <summary>
    /// CALCULATE_AGE(birthDate, eventDate): whole years between two dates as the tree file stores
    /// them (an encoded number, "begin:end" for a range, or free text). Month and day count when
    /// both dates have them. NULL when a year is unknown or the event comes before the birth.
    /// </summary>
    [SQLiteFunction(Name = "CALCULATE_AGE", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class CalculateAgeFunction : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args == null || args.Length != 2)
            {
                return null;
            }
            var birth = Decode(args[0]);
            var eventDate = Decode(args[1]);
            if (birth?.Year == null || eventDate?.Year == null)
            {
                return null;
            }
            long age = eventDate.Year.Value - birth.Year.Value;
            if (birth.Month.HasValue && eventDate.Month.HasValue &&
                (eventDate.Month.Value < birth.Month.Value ||
                 (eventDate.Month.Value == birth.Month.Value && birth.Day.HasValue && eventDate.Day.HasValue && eventDate.Day.Value < birth.Day.Value)))
            {
                age--;
            }
            return age < 0 ? null : (object)age;
        }

        private static Date Decode(object value)
        {
            if (value is long number && number >= 0 && number <= uint.MaxValue)
            {
                return Date.CreateInstance((uint)number, null);
            }
            if (!(value is string text) || string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            if (uint.TryParse(text, out var code))
            {
                return Date.CreateInstance(code, null);
            }
            var parts = text.Split(':');
            if (parts.Length == 2 && uint.TryParse(parts[0], out var begin) && uint.TryParse(parts[1], out var end))
            {
                return Date.CreateInstance(begin, end);
            }
            return Date.CreateInstance(text.TrimStart((char)2));
        }
    }
}
