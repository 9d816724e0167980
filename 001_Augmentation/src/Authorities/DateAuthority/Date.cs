/*
 * Holds a calendar point or a duration as separate year-to-second parts, any of which may hold an
 * "unknown" sentinel instead of a value. The constructors and property setters check each part
 * against fixed ranges, with year bounds that are static and shared. Out-of-range values become
 * the sentinel in the constructors and are ignored by the setters. Strings are parsed with two
 * regexes and written by four families of Append helpers, which ToString chains so output stops at
 * the first unknown part. Ordering, equality and DateDiff all go through GetHash, which flattens
 * the parts to seconds using average year and month lengths; the double constructor splits such a
 * count back into parts.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Augmentation;

namespace Augmentation.Authorities.DateAuthority
{
	//Structure that represents any date
	public struct Date : IComparable<Date>,ICloneable
	{
		//Consts specifying ISO 8601 date syntax
		private const char isoDateSeperator='-';
		/// <summary>
		/// Parsing accepts '-' or '.' between date parts (or nothing at all), but the writers only
		/// ever emit '-'.
		/// </summary>
		private const char isoDateSeperatorAlternate='.';
		private const char isoTimeSeperator=':';
		private const char isoDateTimeSeperator='T';
		private const char isoPeriodChar='P';
		private const char padChar='0';
		private const char spaceChar=' ';
		private const char minusChar='-';
		private const char commaChar=',';
		//Durations that can be used to find the seconds in a yearears,months,days,hours,minutes and weeks
		private const double monthsYear=12;
		/// <summary>
		/// daysMonth is daysYear/12: 365.25/12 = 30.4375.
		/// </summary>
		private const double daysYear=365.25;
		private const double daysMonth=30.4375;
		private const double daysWeek=7;
		private const double hoursDay=24;
		private const double minutesHour=60;
		private const double secondsMinute=60;
		private const double minutesDay = 1440;
		//Number of seconds in a month,year,week,day and hour
		private const double secondsYear=31557600;
		/// <summary>
		/// secondsYear is 365.25*86400 = 31557600 and secondsMonth is 30.4375*86400 = 2629800, so
		/// GetHash and the double constructor count every year and month at its average length.
		/// </summary>
		private const double secondsMonth=2629800;
		private const double secondsWeek=604800;
		private const double secondsDay=86400;
		private const double secondsHour=3600;
		//Minimum and maximum seconds size
		private const sbyte minSeconds=0;
		private const sbyte maxSeconds=59;
		private const double minSecondsDouble=0;
		private const double maxSecondsDouble=59;
		private const int padSeconds=2;
		private const string secondsString="Seconds=";
		//Minimum and maximum minutes size
		private const sbyte minMinutes=0;
		private const sbyte maxMinutes=59;
		private const double minMinutesDouble=0;
		private const double maxMinutesDouble=59;
		private const int padMinutes=2;
		private const string minutesString="Minutes=";
		//Minimum and maximum hours size
		private const sbyte minHours=0;
		private const sbyte maxHours=23;
		private const double minHoursDouble=0;
		private const double maxHoursDouble=23;
		private const int padHours=2;
		private const string hoursString="Hours=";
		//Minimum and maximum days size
		private const sbyte minDay=1;
		private const sbyte maxDay=31;
		private const double minDayDouble=1;
		private const double maxDayDouble=31;
		private const int padDay=2;
		private const string dayString="Day=";
		//Minimum and maximum months size
		private const sbyte minMonth=1;
		private const sbyte maxMonth=12;
		private const double minMonthDouble=1;
		private const double maxMonthDouble=12;
		private const int padMonth=2;
		private const string monthString="Month=";
		//Year padding and label
		private const int padYear=4;
		private const string yearString="Year=";
		//Unknown specifiers used
		private const double unknownSecondsDouble=-128;
		private const double unknownMinutesDouble=-128;
		private const double unknownHoursDouble=-128;
		private const double unknownDayDouble=0;
		private const double unknownMonthDouble=0;
		private const double unknownYearDouble=-32768;
		//Unknown specifiers for parsing
		public const sbyte UnknownSeconds=-128;
		public const sbyte UnknownMinutes=-128;
		public const sbyte UnknownHours=-128;
		/// <summary>
		/// Day and month use 0 because their valid ranges start at 1; the time parts use
		/// sbyte.MinValue and the year short.MinValue, so no sentinel equals an in-range value.
		/// </summary>
		public const sbyte UnknownDay=0;
		public const sbyte UnknownMonth=0;
		public const short UnknownYear=-32768;
		// The name the date parser uses for an unknown year.
		public const short NoYear=UnknownYear;
		//Regex groups that are used
		public const string YearGroup="year";
		/// <summary>
		/// These names must match the group names written literally in both regexes, because the
		/// string constructor reads groups by them.
		/// </summary>
		public const string MonthGroup="month";
		public const string DayGroup="day";
		public const string HoursGroup="hour";
		public const string MinutesGroup="minute";
		public const string SecondsGroup="second";
		//Char specifiers for groups for durations
		public const char YearChar='Y';
		/// <summary>
		/// MonthChar and MinutesChar are both 'M'; in a duration string only the position before or
		/// after the 'T' tells month from minutes.
		/// </summary>
		public const char MonthChar='M';
		public const char DayChar='D';
		public const char HoursChar='H';
		public const char MinutesChar='M';
		public const char SecondsChar='S';
		//Regex for evaluating ISO 8601,non-duration dates
		private static readonly Regex iso8601DateExp= new Regex("^(?<year>-?\\d\\d\\d\\d)(["+isoDateSeperator+isoDateSeperatorAlternate+"]?(?<month>\\d\\d)(["+isoDateSeperator+isoDateSeperatorAlternate+"]?(?<day>\\d\\d))?)?(["+isoDateTimeSeperator+" ](?<hour>\\d\\d)("+isoTimeSeperator+"?(?<minute>\\d\\d)("+isoTimeSeperator+"?(?<second>\\d\\d))?)?)?(/.{4,25})?$", RegexOptions.Compiled);

		//Regex for evaluating ISO 8601,duration dates
		private static readonly Regex iso8601DurationExp = new Regex("^["+isoPeriodChar+isoPeriodChar.ToString().ToLower()+"]((?<year>-?\\d{1,4})"+YearChar+")?((?<month>\\d\\d?)"+MonthChar+")?((?<day>\\d\\d?)"+DayChar+")?("+isoDateTimeSeperator+"((?<hour>\\d\\d?)"+HoursChar+")?((?<minute>\\d\\d?)"+MonthChar+")?((?<second>\\d\\d)"+SecondsChar+")?)?$", RegexOptions.Compiled);

		//Array of all months that have values 0-12,where 0 is unknown
		private static readonly string[] months={"Unknown","January","February","March","April","May","June","July","August","September","October","November","December"};
		//Minimum and maximum year sizes
		private static short minYear=1000;
		/// <summary>
		/// maxYear is read from the clock once, when the type is initialised. The MinYear and
		/// MaxYear setters change these bounds for every Date, but only later checks see the
		/// change; parts already stored are not rechecked.
		/// </summary>
		private static short maxYear=(short)DateTime.Now.Year;
		private static double minYearDouble=minYear;
		private static double maxYearDouble=maxYear;

		//Private properties
		private bool isDuration;
		/// <summary>
		/// The constructors and setters leave each part either in its range or at its Unknown
		/// sentinel; GetCurrent and the double constructor assign the fields directly, without that
		/// check.
		/// </summary>
		private sbyte seconds;
		private sbyte minutes;
		private sbyte hours;
		private sbyte day;
		private sbyte month;
		private short year;

		#region Private Methods
			#region Write Methods

				/// <summary>
				/// Short writers emit a zero-padded part with no separator, for the compact Iso8601
				/// form. Each returns false on an unknown part, so ToString can chain them with
				/// &amp;&amp; and stop there.
				/// </summary>
				private bool AppendSecondsShort(StringBuilder buffer)
				{
					if(seconds==UnknownSeconds)
						return false;

					buffer.Append(seconds.ToString().PadLeft(padSeconds,padChar));
					return true;
				}

				private bool AppendMinutesShort(StringBuilder buffer)
				{
					if(minutes==UnknownMinutes)
						return false;

					buffer.Append(minutes.ToString().PadLeft(padMinutes,padChar));
					return true;
				}

				private bool AppendHoursShort(StringBuilder buffer)
				{
					if(hours==UnknownHours)
						return false;

					buffer.Append(hours.ToString().PadLeft(padHours,padChar));
					return true;
				}

				private bool AppendDayShort(StringBuilder buffer)
				{
					//Check wether unknown
					if(day==UnknownDay)
						return false;

					buffer.Append(day.ToString().PadLeft(padDay,padChar));
					return true;
				}

				private bool AppendMonthShort(StringBuilder buffer)
				{
					if(month==UnknownMonth)
						return false;

					buffer.Append(month.ToString().PadLeft(padMonth,padChar));
					return true;
				}

				private bool AppendYearShort(StringBuilder buffer)
				{
					if(year==UnknownYear)
						return false;

					if(year<1)
					{
						buffer.Append(minusChar);
						// A year below 1 is written as a minus sign, then 1 - year padded to four
						// digits: year 0 gives "-0001" and year -5 gives "-0006".
						buffer.Append(((year-1)*-1).ToString().PadLeft(padYear,padChar));
					}
					else
						buffer.Append(year.ToString().PadLeft(padYear,padChar));

					return true;
				}


				/// <summary>
				/// These writers put ':' before minutes and seconds and '-' before month and day,
				/// for the separated forms; hours get no prefix because ToString inserts the 'T'
				/// before them.
				/// </summary>
				private bool AppendSeconds(StringBuilder buffer)
				{
					if(seconds==UnknownSeconds)
						return false;

					buffer.Append(isoTimeSeperator);
					buffer.Append(seconds.ToString().PadLeft(padSeconds,padChar));
					return true;
				}

				private bool AppendMinutes(StringBuilder buffer)
				{
					if(minutes==UnknownMinutes)
						return false;

					buffer.Append(isoTimeSeperator);
					buffer.Append(minutes.ToString().PadLeft(padMinutes,padChar));
					return true;
				}

				private bool AppendHours(StringBuilder buffer)
				{
					if(hours==UnknownHours)
						return false;

					buffer.Append(hours.ToString().PadLeft(padHours,padChar));
					return true;
				}

				private bool AppendDay(StringBuilder buffer)
				{
					//Check wether unknown
					if(day==UnknownDay)
						return false;

					buffer.Append(isoDateSeperator);
					buffer.Append(day.ToString().PadLeft(padDay,padChar));
					return true;
				}

				private bool AppendMonth(StringBuilder buffer)
				{
					if(month==UnknownMonth)
						return false;

					buffer.Append(isoDateSeperator);
					buffer.Append(month.ToString().PadLeft(padMonth,padChar));
					return true;
				}

				private bool AppendYear(StringBuilder buffer)
				{
					if(year==UnknownYear)
						return false;

					if(year<1)
					{
						buffer.Append(minusChar);
						buffer.Append(((year-1)*-1).ToString().PadLeft(padYear,padChar));

					}
					else
						buffer.Append(year.ToString().PadLeft(padYear,padChar));

					return true;
				}


				/// <summary>
				/// Long writers emit "Label=value, " even for the last part, and ToString cuts the
				/// final ", "; the month is written by name from the months table.
				/// </summary>
				private bool AppendSecondsLong(StringBuilder buffer)
				{
					if(seconds==UnknownSeconds)
						return false;

					buffer.Append(secondsString);
					buffer.Append(seconds);
					buffer.Append(commaChar);
					buffer.Append(spaceChar);

					return true;
				}

				private bool AppendMinutesLong(StringBuilder buffer)
				{
					if(minutes==UnknownMinutes)
						return false;

					buffer.Append(minutesString);
					buffer.Append(minutes);
					buffer.Append(commaChar);
					buffer.Append(spaceChar);
					return true;
				}

				private bool AppendHoursLong(StringBuilder buffer)
				{
					if(hours==UnknownHours)
						return false;

					buffer.Append(hoursString);
					buffer.Append(hours);
					buffer.Append(commaChar);
					buffer.Append(spaceChar);
					return true;
				}

				private bool AppendDayLong(StringBuilder buffer)
				{
					//Check wether unknown
					if(day==UnknownDay)
						return false;

					buffer.Append(dayString);
					buffer.Append(day);
					buffer.Append(commaChar);
					buffer.Append(spaceChar);
					return true;
				}

				private bool AppendMonthLong(StringBuilder buffer)
				{
					if(month==UnknownMonth)
						return false;

					buffer.Append(monthString);
					buffer.Append(months[month]);
					buffer.Append(commaChar);
					buffer.Append(spaceChar);
					return true;
				}

				private bool AppendYearLong(StringBuilder buffer)
				{
					if(year==UnknownYear)
						return false;

					buffer.Append(yearString);
					buffer.Append(year);
					buffer.Append(commaChar);
					buffer.Append(spaceChar);

					return true;
				}

				/// <summary>
				/// Duration writers skip a part that is zero as well as one that is unknown, and
				/// write the raw number followed by its unit char with no padding, so 1 day becomes
				/// "1D".
				/// </summary>
				private bool AppendSecondsDuration(StringBuilder buffer)
				{
					if(seconds==UnknownSeconds || seconds==0)
						return false;

					buffer.Append(seconds);
					buffer.Append(SecondsChar);

					return true;
				}

				private bool AppendMinutesDuration(StringBuilder buffer)
				{
					if(minutes==UnknownMinutes || minutes==0)
						return false;

					buffer.Append(minutes);
					buffer.Append(MinutesChar);
					return true;
				}

				private bool AppendHoursDuration(StringBuilder buffer)
				{
					if(hours==UnknownHours || hours==0)
						return false;

					buffer.Append(hours);
					buffer.Append(HoursChar);
					return true;
				}

				private bool AppendDayDuration(StringBuilder buffer)
				{
					//Check wether unknown
					if(day==UnknownDay || day==0)
						return false;

					buffer.Append(day);
					buffer.Append(DayChar);
					return true;
				}

				private bool AppendMonthDuration(StringBuilder buffer)
				{
					if(month==UnknownMonth || month==0)
						return false;

					buffer.Append(month);
					buffer.Append(MonthChar);
					return true;
				}

				private bool AppendYearDuration(StringBuilder buffer)
				{
					if(year==UnknownYear || year==0)
						return false;

					buffer.Append(year);
					buffer.Append(YearChar);

					return true;
				}

			#endregion
		#endregion

		#region Constructors

			/// <summary>
			/// The shorthand overloads pass 0 for a missing month or day, which is that part's
			/// unknown value. For missing time parts they pass -1, which fails IsValid and so
			/// becomes Unknown in the full constructor.
			/// </summary>
			public Date(short year)
				:this(year,0,0,-1,-1,-1,false)
			{
			}
			public Date(short year,sbyte month)
				:this(year,month,0,-1,-1,-1,false)
			{
			}
			public Date(short year,sbyte month,sbyte day)
				:this(year,month,day,-1,-1,-1,false)
			{
			}
			public Date(short year,sbyte month,sbyte day,sbyte hours)
				:this(year,month,day,hours,-1,-1,false)
			{
			}
			public Date(short year,sbyte month,sbyte day,sbyte hours,sbyte minutes)
				:this(year,month,day,hours,minutes,-1,false)
			{
			}
			public Date(short year,sbyte month,sbyte day,sbyte hours,sbyte minutes,sbyte seconds)
				:this(year,month,day,hours,minutes,seconds,false)
			{
			}
			//Duration
			public Date(short year,bool isDuration)
				:this(year,0,0,-1,-1,-1,true)
			{
			}
			/// <summary>
			/// Each of these overloads builds a duration, forwarding true to the full constructor.
			/// </summary>
			public Date(short year,sbyte month,bool isDuration)
				:this(year,month,0,-1,-1,-1,true)
			{
			}
			public Date(short year,sbyte month,sbyte day,bool isDuration)
				:this(year,month,day,-1,-1,-1,true)
			{
			}
			public Date(short year,sbyte month,sbyte day,sbyte hours,bool isDuration)
				:this(year,month,day,hours,-1,-1,true)
			{
			}
			public Date(short year,sbyte month,sbyte day,sbyte hours,sbyte minutes,bool isDuration)
				:this(year,month,day,hours,minutes,-1,true)
			{
			}

			//Real constructor
			public Date(short year,sbyte month,sbyte day,sbyte hours,sbyte minutes,sbyte seconds,bool isDuration)
			{
				// Each part is kept only if its IsValid check passes, otherwise it is replaced by
				// its sentinel. The year check is skipped for durations, so a duration may hold
				// any short year, negatives included.
				this.isDuration=isDuration;
				//Set the seconds
				if(IsValidSeconds(seconds))
					this.seconds=seconds;
				else
					this.seconds=UnknownSeconds;
				//Set the minutes
				if(IsValidMinutes(minutes))
					this.minutes=minutes;
				else
					this.minutes=UnknownMinutes;
				//Set the hours
				if(IsValidHours(hours))
					this.hours=hours;
				else
					this.hours=UnknownHours;
				//Set the day
				if(IsValidDay(day))
					this.day=day;
				else
					this.day=UnknownDay;
				//Set the month
				if(IsValidMonth(month))
					this.month=month;
				else
					this.month=UnknownMonth;
				//Set the year
				if(isDuration || IsValidYear(year))
					this.year=year;
				else
					this.year=UnknownYear;
			}
			/// <summary>
			/// The number is read as a count of seconds, in the scale GetHash produces.
			/// </summary>
			public Date(double hashCode)
				:this(hashCode,false)
			{}
			//Generate an instance with a hashcode
			public Date(double hashCode,bool isDuration)
			{
				this.isDuration=isDuration;
				//Get the year
				this.year=(short)(hashCode/secondsYear);
				// The cast truncates toward zero, so the year keeps the sign of the input; the
				// remainder is made positive, so every smaller part comes out 0 or more.
				hashCode=Math.Abs(hashCode%secondsYear);

				this.month=(sbyte)(hashCode/secondsMonth);
				hashCode%=secondsMonth;

				this.day=(sbyte)(hashCode/secondsDay);
				hashCode%=secondsDay;


				this.hours=(sbyte)(hashCode/secondsHour);
				hashCode%=secondsHour;

				// The divisor is minutesHour, and its value of 60 equals the number of seconds in
				// a minute.
				this.minutes=(sbyte)(hashCode/minutesHour);
				hashCode%=minutesHour;

				this.seconds=(sbyte)(hashCode);
				
			}

			//Construct from string
			public Date(string data,DateFormat format)
			{
				// Only three formats can be parsed. Iso8601 and Iso8601Readable share one regex,
				// which takes both the compact and separated spellings; Long, Iso8601Date and any
				// other value throw.
				Group grp=null;
				Regex expr=null;

				//Check format
				if(format==DateFormat.Iso8601 || format==DateFormat.Iso8601Readable)
				{
					this.isDuration=false;
					expr=iso8601DateExp;
				}
				else if(format==DateFormat.Iso8601Duration)
				{
					this.isDuration=true;
					expr=iso8601DurationExp;
				}
				else
					throw new Exception("Invalid format specified for date string parsing");

				//Now parse the date
				Match mtch=expr.Match(data.Trim());
				// The input is trimmed before matching, and a string that doesn't match throws
				// ArgumentException. Example: "1901-05-12T08:30" gives year 1901, month 5, day 12,
				// hours 8, minutes 30 and unknown seconds. A trailing "/" plus 4 to 25 characters
				// is allowed and ignored.
				if(mtch.Success)
				{
					//Get each group

					//Get the year
					grp=mtch.Groups[YearGroup];
					if(grp.Success)
					{
						// The group holds at most four digits and an optional minus sign, so it
						// always fits a short. For points, a year outside MinYear..MaxYear becomes
						// unknown, while a duration keeps it.
						year=short.Parse(grp.Value);
						//Check valid year,if not mark year as unknown
						if(format!=DateFormat.Iso8601Duration && !IsValidYear(year))
							year=UnknownYear;
					}
					else
						year=UnknownYear;

					//Get the month
					grp=mtch.Groups[MonthGroup];
					if(grp.Success)
					{
						// Each two-digit group is at most 99 and fits an sbyte; an out-of-range
						// value such as month 13 or hour 25 becomes unknown rather than failing.
						month=SByte.Parse(grp.Value);
						//Check valid month
						if(!IsValidMonth(month))
							month=UnknownMonth;
					}
					else
						month=UnknownMonth;

					//Get the day
					grp=mtch.Groups[DayGroup];
					if(grp.Success)
					{
						day=SByte.Parse(grp.Value);
						//Check valid day
						if(!IsValidDay(day))
							day=UnknownDay;
					}
					else
						day=UnknownDay;

					//Get hour
					grp=mtch.Groups[HoursGroup];
					if(grp.Success)
					{
						hours=SByte.Parse(grp.Value);
						//Check valid hours
						if(!IsValidHours(hours))
							hours=UnknownHours;
					}
					else
						hours=UnknownHours;

					//Get Minutes
					grp=mtch.Groups[MinutesGroup];
					if(grp.Success)
					{
						minutes=SByte.Parse(grp.Value);
						//Check valid minutes
						if(!IsValidMinutes(minutes))
							minutes=UnknownMinutes;
					}
					else
						minutes=UnknownMinutes;

					//Get Seconds
					grp=mtch.Groups[SecondsGroup];
					if(grp.Success)
					{
						seconds=SByte.Parse(grp.Value);
						//Check valid seconds
						if(!IsValidSeconds(seconds))
							seconds=UnknownSeconds;
					}
					else
						seconds=UnknownSeconds;



				}
				else
					throw new ArgumentException("Invalid date string: "+data);


			}

		#endregion

		#region Public Static Methods
			//Boolean methods to check sizes
			public static bool IsValidSeconds(sbyte seconds)
			{
				// Each check also accepts its part's sentinel, so true means either in range or
				// unknown.
				return ((seconds>=minSeconds && seconds<=maxSeconds) || seconds==UnknownSeconds);
			}

			public static bool IsValidMinutes(sbyte minutes)
			{
				return (minutes>=minMinutes && minutes<=maxMinutes) || (minutes==UnknownMinutes);
			}

			public static bool IsValidHours(sbyte hours)
			{
				return (hours>=minHours && hours<=maxHours) || (hours==UnknownHours);
			}

			public static bool IsValidDay(sbyte day)
			{
				return (day>=minDay && day<=maxDay) || (day==UnknownDay);
			}

			public static bool IsValidMonth(sbyte month)
			{
				return (month>=minMonth && month<=maxMonth) || (month==UnknownMonth);
			}

			public static bool IsValidYear(short year)
			{
				return (year>=minYear && year<=maxYear) || (year==UnknownYear);
			}

			//Double versions
			public static bool IsValidSeconds(double seconds)
			{
				// The double overloads use the same ranges, so fractional values pass: 12.5 hours
				// counts as valid.
				return ((seconds>=minSecondsDouble && seconds<=maxSecondsDouble) || seconds==unknownSecondsDouble);
			}

			public static bool IsValidMinutes(double minutes)
			{
				return (minutes>=minMinutesDouble && minutes<=maxMinutesDouble) || (minutes==unknownMinutesDouble);
			}

			public static bool IsValidHours(double hours)
			{
				return (hours>=minHoursDouble && hours<=maxHoursDouble) || (hours==unknownHoursDouble);
			}

			public static bool IsValidDay(double day)
			{
				return (day>=minDayDouble && day<=maxDayDouble) || (day==unknownDayDouble);
			}

			public static bool IsValidMonth(double month)
			{
				return (month>=minMonthDouble && month<=maxMonthDouble) || (month==unknownMonthDouble);
			}

			public static bool IsValidYear(double year)
			{
				// This reads the double copies of the year bounds, which the MinYear and MaxYear
				// setters keep equal to the short ones.
				return (year>=minYearDouble && year<=maxYearDouble) || (year==unknownYearDouble);
			}

		#endregion

		#region Public Methods

			public override string ToString()
			{
				// A point is written in Iso8601Date form, so its time parts are dropped.
				if(IsDuration)
					return ToString(DateFormat.Iso8601Duration);

				return ToString(DateFormat.Iso8601Date);
			}
			//Method that writes the date into a string
			public string ToString(DateFormat format)
			{
				//Placeholder for the position of time,so that we can insert the T if required
				int timePosition=Int32.MaxValue;

				//Write out the data in the correct syntax
				StringBuilder writer=new StringBuilder();
				// timePosition starts at Int32.MaxValue, so formats that never set it (Long and
				// Iso8601Date) get no 'T'. The others record where the time begins, and the 'T' is
				// inserted there only if some time part was written.
				switch(format)
				{
						//Write with ISO 8601 syntax
					case DateFormat.Iso8601 :
						// The date chain and the time chain each stop at their own first unknown
						// part. So a known day after an unknown month is not written, but hours
						// are still written. Example: 1901, month 5, day 12, 08:30 gives
						// "19010512T0830".
						if(AppendYearShort(writer) && AppendMonthShort(writer))
							AppendDayShort(writer);
						//Set time position;
						timePosition=writer.Length;
						if(AppendHoursShort(writer) && AppendMinutesShort(writer) && 
							AppendSecondsShort(writer))
						{;}
						break;

						//Write with ISO 8601 syntax
					case DateFormat.Iso8601Readable :
						// With the same parts, this form gives "1901-05-12T08:30".
						if(AppendYear(writer) && AppendMonth(writer))
							AppendDay(writer);
						//Set time position;
						timePosition=writer.Length;
						if(AppendHours(writer) && AppendMinutes(writer) && 
							AppendSeconds(writer))
						{;}
						break;

						//Write with long syntax
					case DateFormat.Long :
						// Example: year 1901 and month 5 alone give "Year=1901, Month=May" once
						// the trailing ", " is cut; with no known parts the result is empty and
						// nothing is cut.
						AppendYearLong(writer);
						AppendMonthLong(writer);
						AppendDayLong(writer);
						AppendHoursLong(writer);
						AppendMinutesLong(writer);
						AppendSecondsLong(writer);
						//Remove if has entries
						if(writer.Length>1)
							writer.Length-=2;
						break;
					case DateFormat.Iso8601Duration:
						// Example: day 1, hours 1 and minutes 1 give "P1DT1H1M"; if every part is
						// zero or unknown, the result is just "P".
						writer.Append(isoPeriodChar);
						AppendYearDuration(writer);
						AppendMonthDuration(writer);
						AppendDayDuration(writer);
						
						//Set time position;
						timePosition=writer.Length;
						
						AppendHoursDuration(writer);
						AppendMinutesDuration(writer);
						AppendSecondsDuration(writer);
						break;
					// This writes the separated date parts up to the first unknown one, and no
					// time.
					case DateFormat.Iso8601Date:
						//Append only the date
						if(AppendYear(writer) && AppendMonth(writer) &&
							AppendDay(writer))
						{;}

						break;


						//Throw exception otherwise
					default:
						throw new Exception("Invalid date format specified");
				}//switch

				//Check if we have to insert the T in
				if(writer.Length>timePosition)
					writer.Insert(timePosition,isoDateTimeSeperator);

				return writer.ToString();

			}

		#endregion

		#region Static Methods

			//Function that works out the difference in time between 2 dates
			public static Date DateDiff(Date date1,Date date2)
			{
				// Both dates must be points, or both durations; the result is a duration built
				// from the absolute GetHash difference. Example: 2000-01-02 and 2000-01-01 differ
				// by 86400 seconds, which gives day 1, written as "P1D".
				if(date1.IsDuration!=date2.IsDuration)
					throw new Exception("Cannot get date difference when one date is a duration and the other is not a duration");
				//Return the value of using the hash codes
				return new Date(Math.Abs(date1.GetHash()-date2.GetHash()),true);
			}

			//Function that returns date&time now as a date form
			public static Date GetCurrent()
			{
				// The initializer sets the fields of a default struct directly, so the IsValid
				// checks are not applied and isDuration stays false.
				DateTime time=DateTime.Now;
				//Super fast approach using member initializer
				return new Date()
				{
					year=(short)(time.Year),
					month=(sbyte)time.Month,
					day=(sbyte)time.Day,
					hours=(sbyte)time.Hour,
					minutes=(sbyte)time.Minute,
					seconds=(sbyte)time.Second
				};
			}

		#endregion

		#region Public Properties

			//Property for seconds
			public sbyte Seconds
			{
				get
				{
					return seconds;
				}
				// An invalid value is ignored silently and the old part stays. Passing the part's
				// sentinel is valid and marks the part unknown.
				set
				{
					//Ignore if invalid
					if(IsValidSeconds(value))
						seconds=value;
				}
			}

			//Property for minutes
			public sbyte Minutes
			{
				get
				{
					return minutes;
				}
				set
				{
					//Ignore if invalid
					if(IsValidMinutes(value))
						minutes=value;
				}
			}

			//Property for hours
			public sbyte Hours
			{
				get
				{
					return hours;
				}
				set
				{
					//Ignore if invalid
					if(IsValidHours(value))
						hours=value;
				}
			}

			//Property for day
			public sbyte Day
			{
				get
				{
					return day;
				}
				set
				{
					//Ignore if invalid
					if(IsValidDay(value))
						day=value;
				}
			}

			//Property for month
			public sbyte Month
			{
				get
				{
					return month;
				}
				set
				{
					//Ignore if invalid
					if(IsValidMonth(value))
						month=value;
				}
			}

			//Property for year
			public short Year
			{
				get
				{
					return year;
				}
				// The year check applies here even to durations, so this property cannot set a
				// duration year outside MinYear..MaxYear.
				set
				{
					//Ignore if invalid
					if(IsValidYear(value))
						year=value;
				}
			}

			public bool IsDuration
			{
				get
				{
					return isDuration;
				}
			}

			//Get/set of the MinYear
			public static short MinYear
			{
				get
				{
					return minYear;
				}
				set
				{
					// The short and double copies must change together, because the two
					// IsValidYear overloads each read their own copy.
					minYear=value;
					minYearDouble=value;
				}

			}

			//Get/set of the MaxYear
			public static short MaxYear
			{
				get
				{
					return maxYear;
				}
				set
				{
					maxYear=value;
					maxYearDouble=value;
				}

			}

			//Property to return unknown date
			public static Date Unknown
			{
				get
				{
					// This is built from the unknown year, with month and day 0 and time parts -1,
					// so every part is unknown and GetHash returns 0.
					return new Date(UnknownYear);
				}
			}

		#endregion

		#region Public Methods

			//Function that returns a 64bit hashcode that represents the date as 
			//seconds.Hashcodes of durations are relative,hashcodes of non durations
			//are absolute

			public override int GetHashCode()
			{
				// Because this throws, a Date cannot serve as a key in Dictionary or HashSet;
				// GetHash gives the numeric form instead.
				throw new NotSupportedException("Object level GetHashCode method is not supported for Date struct, use GetHash method of the Date struct");
			}

			/// <summary>
			/// The parts are flattened to seconds: year*31557600 + month*2629800 + day*86400 +
			/// hours*3600 + minutes*60 + seconds, with unknown parts counting 0. For a negative
			/// year the smaller parts are subtracted, so year -1 month 6 gives -31557600 - 15778800
			/// = -47336400. An unknown year and year 0 both contribute 0.
			/// </summary>
			public double GetHash()
			{
				//Means time bc
				if(year<0 && year!=UnknownYear)
					return ((year==UnknownYear?0:year*secondsYear)-
						(month*secondsMonth)-(day*secondsDay)-
						(hours==UnknownHours?0:hours*secondsHour)-
						(minutes==UnknownMinutes?0:minutes*minutesHour)-
						(seconds==UnknownSeconds?0:seconds));

				return ((year==UnknownYear?0:year*secondsYear)+
					(month*secondsMonth)+(day*secondsDay)+
					(hours==UnknownHours?0:hours*secondsHour)+
					(minutes==UnknownMinutes?0:minutes*minutesHour)+
					(seconds==UnknownSeconds?0:seconds));
			}

			//Method clears the time attributes.This is sometimes
			//required when moving a date point
			public void ClearTime()
			{
				// Date is a struct, so clearing a copy, such as a value read from a property,
				// leaves the original unchanged.
				hours=UnknownHours;
				minutes=UnknownMinutes;
				seconds=UnknownSeconds;
			}

			//Method clears the date attributes
			public void ClearDate()
			{
				year=UnknownYear;
				month=UnknownMonth;
				day=UnknownDay;
			}

		#endregion


		#region IComparable<Date> Members

		public int CompareTo(Date obj)
		{
			// Ordering uses GetHash alone, so two dates compare equal when their known parts
			// flatten to the same seconds, such as hours 0 against unknown hours.
			double hash1=this.GetHash();
			double hash2=obj.GetHash();

			//Check equality
			if(hash1!=hash2)
			{
				//Convert to int
				if(hash1<hash2)
					return -1;
				return 1;
			}
				
			return 0;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// The copy goes back through the validating constructor. Out-of-range parts that were
			// set without a check become unknown in the copy, and so does a point's year outside
			// MinYear..MaxYear.
			return new Date(year,month,day,hours,minutes,seconds,isDuration);
		}

		#endregion

		#region Equals Implementation
		/// <summary>
		/// Equality follows GetHash, as CompareTo does; obj must be a boxed Date, because any other
		/// object makes the cast throw.
		/// </summary>
		public override bool Equals(object obj)
		{
			//Simply compare hash codes
			return this.GetHash()==((Date)obj).GetHash();
		}
		#endregion

	}
}
