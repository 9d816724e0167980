using System;

namespace Augmentation.Authorities.DateAuthority
{
    //Enum that specifies the type of date
    public enum DateType:sbyte
    {
        /// <summary>
        /// Marks which part of a date a value belongs to.
        /// </summary>
        DayOfMonth=0,
        DayOfWeek=1,
        MonthOfYear=2,
    }
}
