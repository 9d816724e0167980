using System;
using System.Text;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    /// <summary>
    ///     A normalized date structure
    /// </summary>
    public class NormalizedDate
    {
        public NormalizedDate(DateTime value)
        {
            Year = value.Year;
            Month = value.Month;
            Day = value.Day;
        }

        public NormalizedDate(string value)
        {
            // Parse throws FormatException on parts that are not numbers, and an exception on a
            // null value.
            Parse(value);
        }
        public NormalizedDate(int year, int? month = null, int? day = null)
        {
            Year = year;
            Month = month;
            Day = day;
        }

        /// <summary>
        ///     Converts a Normalized date into a date time object.
        /// </summary>
        /// <remarks>
        ///     This assumes that null values are reflecting to a value that would indicate its "earliest value"
        ///     and not its most absent value it could represent.
        ///     this way the original date always comes after the result
        /// </remarks>
        [JsonIgnore]
        public DateTime AsDateTime
        {
            get
            {
                // Missing parts become the earliest value. For example, year 2001 alone gives 1
                // Jan 2001, and day 31 in February 2001 is clamped to 28.
                var day = Math.Max(DateTime.MinValue.Day, Math.Min(Day ?? 0, DateTime.MaxValue.Day));
                var month = Math.Max(DateTime.MinValue.Month, Math.Min(Month ?? 0, DateTime.MaxValue.Month));
                // Year is clamped to 1..9999, so a date with no year gives 1 Jan 0001.
                var year = Math.Max(DateTime.MinValue.Year, Math.Min(Year ?? 0, DateTime.MaxValue.Year));
                return new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month)));
            }
        }

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        /// <value> The day. </value>
        [JsonProperty("d", NullValueHandling = NullValueHandling.Ignore)]
        public int? Day { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has a valid day and month.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has day and month; otherwise, <c>false</c>.
        /// </value>
        [JsonIgnore]
        public bool HasDayAndMonth
        {
            get
            {
                if ((Day == null || Day <= 0) || (Month == null || Month <= 0))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has day and month and valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has day and month and is valid; otherwise, <c>false</c>.
        /// </value>
        [JsonIgnore]
        public bool HasValidDayAndMonth
        {
            get
            {
                // filter for nulls
                if (Day == null || Month == null || Day <= 0 || Month < DateTime.MinValue.Month || Month > DateTime.MaxValue.Month)
                    return false;

                // short circuit to allow us to always assume 28 or less is valid.
                if (Day <= 28)
                    return true;

                // make sure valid year and month to allow us to properly evaluate the leap year rules.
                var fixedMonth = (Month < DateTime.MinValue.Month || Month == null)
                                     ? DateTime.MaxValue.Month
                                     : Math.Min((int)Month, DateTime.MaxValue.Month);
                // With no year, year 9999 is used, which is not a leap year, so 29 February is
                // rejected.
                var fixedYear = (Year < DateTime.MinValue.Year || Year == null)
                                     ? DateTime.MaxValue.Year
                                     : Math.Min(Year ?? DateTime.MaxValue.Year, DateTime.MaxValue.Year);
                return Day <= DateTime.DaysInMonth(fixedYear, fixedMonth);

            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has value.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has value; otherwise, <c>false</c>.
        /// </value>
        [JsonIgnore]
        public bool HasValue
        {
            // A date with only a year still counts as having a value.
            get { return Year != null; /*i consider a year only date to be valid, just not enough for most things*/ }
        }

        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        /// <value> The month. </value>
        [JsonProperty("m", NullValueHandling = NullValueHandling.Ignore)]
        public int? Month { get; set; }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value> The year. </value>
        [JsonProperty("y", NullValueHandling = NullValueHandling.Ignore)]
        public int? Year { get; set; }

        /// <summary>
        ///     Compares two normalized dates
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>-1 if this comes first, 1 if this comes second, 0 if they are equal</returns>
        public int CompareTo(object other)
        {
            if (other is NormalizedDate)
            {
                // IsAfter returns false when a part it needs is missing, so dates that differ only
                // in parts one side lacks compare as 0.
                if (IsAfter(other as NormalizedDate))
                    return 1;
                if ((other as NormalizedDate).IsAfter(this))
                    return -1;
                return 0;
            }
            else if (other is DateTime)
                return CompareTo(new NormalizedDate((DateTime)other));

            throw new ArgumentException(string.Format("Cannot compare a NormalizedDate with {0}.",
                                                      other == null
                                                          ? "<null>"
                                                          : other.GetType().Name));
        }

        /// <summary>
        /// Use the Equality operator to determine if values are equal
        /// </summary>
        public override bool Equals(object other)
        {
            return other is NormalizedDate && (NormalizedDate)other == this;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The parts are added with the same factor, so 2001-03-05 and 2001-05-03 hash alike.
            // Their hashes still agree with ==.
            return (Year != null ? Year.GetHashCode() * 83 : 0) +
                    (Month != null ? Month.GetHashCode() * 83 : 0) +
                    (Day != null ? Day.GetHashCode() * 83 : 0);
        }

        /// <summary>
        ///     Compares this date as after another date
        /// </summary>
        /// <param name="compareDate">The compare date.</param>
        public bool IsAfter(NormalizedDate compareDate)
        {
            // Comparison stops at the first part missing on either side and answers false, so a
            // partial date is never after a fuller one with the same leading parts.
            if (!Year.HasValue || !compareDate.Year.HasValue)
                return false;
            if (Year < compareDate.Year)
                return false;
            if (Year > compareDate.Year)
                return true;

            if (!Month.HasValue || !compareDate.Month.HasValue)
                return false;
            if (Month < compareDate.Month)
                return false;
            if (Month > compareDate.Month)
                return true;

            if (!Day.HasValue || !compareDate.Day.HasValue)
                return false;
            if (Day < compareDate.Day)
                return false;
            if (Day > compareDate.Day)
                return true;

            return false;
        }

        /// <summary>
        /// Determines whether the current instance has a more complete date than the one specified.  
        /// This will return true if this date has all three components and the specified version does not 
        /// or if this instance has two components and the specified date has less.
        /// </summary>
        /// <param name="comparison"> The comparison. </param>
        public bool IsMoreCompleteThan(NormalizedDate comparison)
        {
            // A date with a year beats one with no year; otherwise a part is counted as missing
            // when it is 0 or null.
            if (!comparison.HasValue && HasValue)
                return true;

            return (comparison.Year ?? 0) == 0 && (Year ?? 0) != 0
                   || (comparison.Month ?? 0) == 0 && Month > 0
                   || ((comparison.Day ?? 0) == 0 && Day > 0);
        }

        /// <summary>
        /// Determines whether the specified instances of the NormalizedDate class are equal.
        /// </summary>
        /// <param name="left"> The left parameter to compare. </param>
        /// <param name="right"> The right parameter to compare. </param>
        public static bool operator ==(NormalizedDate left, NormalizedDate right)
        {
            // The null-conditional reads make two null dates equal, and a null date equal to one
            // whose parts are all null.
            return left?.Year == right?.Year
                    && left?.Month == right?.Month
                    && left?.Day == right?.Day;
        }

        /// <summary>
        /// Determines whether the specified instances of the NormalizedDate class are not equal.
        /// </summary>
        /// <param name="left"> The left parameter to compare. </param>
        /// <param name="right"> The right parameter to compare. </param>
        public static bool operator !=(NormalizedDate left, NormalizedDate right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Parses the specified normalized String
        /// </summary>
        /// <param name="value"> The value. </param>
        public void Parse(string value)
        {
            // "2001-03" gives year 2001 and month 3. A part that is not a number throws, and any
            // part past the third is ignored.
            var parts = value.Split('-');

            if (parts.Length == 0)
                return;

            Year = int.Parse(parts[0]);

            if (parts.Length <= 1)
                return;

            Month = int.Parse(parts[1]);

            if(parts.Length > 2)
                Day = int.Parse(parts[2]);
        }

        /// <summary>
        /// Converts to normalized date string.
        /// </summary>
        /// <returns> YYYY-MM-DD </returns>
        public override string ToString()
        {
            var date = new StringBuilder();

            if (Year != null)
                date.AppendFormat("{0:0000}", Year);

            if (Month != null)
                date.AppendFormat("-{0:00}", Month);

            if (Day != null)
                date.AppendFormat("-{0:00}", Day);

            return date.ToString();
        }
    }

    public class NormalizedDateJsonConverter : JsonConverter
    {
        /// <summary>
        /// Can convert
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            return typeof(NormalizedDate).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,JsonSerializer serializer)
        {
            // Any non-string token, including a JSON null, reads as a null date.
            if (reader.TokenType != JsonToken.String)
                return null;

            var str = reader.Value as string;

            return string.IsNullOrWhiteSpace(str) ? (NormalizedDate)null : new NormalizedDate(str);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var date = value as NormalizedDate;

            // The overloaded != treats a date with all parts null as equal to null, so such a date
            // writes a JSON null.
            if (date != (NormalizedDate)null)
                writer.WriteValue(date.ToString());
            else
                writer.WriteNull();
        }
    }
}
