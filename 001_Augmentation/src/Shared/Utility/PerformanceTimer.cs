/*
 * Subclasses the stopwatch to format its elapsed time in a chosen unit, and adds a static StartNew
 * that returns this type already running.
 */
using System;
using System.Diagnostics;

namespace Augmentation.Shared.Utility
{
	public class PerformanceTimer : Stopwatch
	{
		const double nanosecondsInSecond = 1000000000.0;
		const double microsecondsInSecond = 1000000.0;

		public string GetDurationString(TimeType type)
		{
			TimeSpan span = this.Elapsed;

			switch (type)
			{
				// Components are zero-padded to at least two digits: 1 day, 2 h, 3 min and 4.5 s
				// gives "01:02:03:04", and DHMSI adds ".500".
				case TimeType.DHMS:
					return String.Format(
						"{0:00}:{1:00}:{2:00}:{3:00}",
						span.Days, span.Hours, span.Minutes, span.Seconds);

				case TimeType.DHMSI:
					return String.Format(
						"{0:00}:{1:00}:{2:00}:{3:00}.{4:000}",
						span.Days, span.Hours, span.Minutes, span.Seconds, span.Milliseconds);

				// Scales TotalSeconds, so values move in 100 ns TimeSpan ticks; 1.5 ms gives
				// "1500000.0000 nanoseconds".
				case TimeType.Nanoseconds:
                    return String.Format("{0:0.0000} nanoseconds", span.TotalSeconds * nanosecondsInSecond);

				case TimeType.Microseconds:
                    return String.Format("{0:0.0000} microseconds", span.TotalSeconds * microsecondsInSecond);

				case TimeType.Milliseconds:
					return String.Format("{0:0.0000} milliseconds", span.TotalMilliseconds);

				case TimeType.Seconds:
					return String.Format("{0:0.0000} seconds", span.TotalSeconds);

				case TimeType.Minutes:
					return String.Format("{0:0.0000} minutes", span.TotalMinutes);

				case TimeType.Hours:
					return String.Format("{0:0.0000} hours", span.TotalHours);

				case TimeType.Days:
					return String.Format("{0:0.0000} days", span.TotalDays);

                // Weeks are TotalDays divided by 7, so 10.5 days gives "1.5000 weeks".
                case TimeType.Weeks:
					return String.Format("{0:0.0000} weeks", span.TotalDays / 7);

				default:
					throw new ArgumentOutOfRangeException("type " + type + " is invalid");
			}
		}

		/// <summary>
		/// Hides the base static Stopwatch.StartNew, which would return a plain Stopwatch.
		/// </summary>
		public static PerformanceTimer StartNew()
		{
			PerformanceTimer result = new PerformanceTimer();
			result.Start();
			return result;
		}
	}
}
