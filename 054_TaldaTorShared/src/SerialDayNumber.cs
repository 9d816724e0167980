using TaldaTor.Shared.Properties;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Helpers on serial day numbers (Julian day numbers, as SDNDate holds them).
    /// </summary>
    public static class SerialDayNumber
    {
        /// <summary>
        /// The names of the week days, Sunday first, as DayOfWeek counts them.
        /// </summary>
        public static string[] WeekDays
        {
            get
            {
                return new string[] { Resources.WeekDaysSunday, Resources.WeekDaysMonday, Resources.WeekDaysTuesday,
                    Resources.WeekDaysWednesday, Resources.WeekDaysThursday, Resources.WeekDaysFriday, Resources.WeekDaysSaturday };
            }
        }

        /// <summary>
        /// 0 for Sunday to 6 for Saturday; day number 0 was a Monday.
        /// </summary>
        public static int DayOfWeek(uint sdn)
        {
            return (int)((sdn + 1) % 7);
        }
    }
}
