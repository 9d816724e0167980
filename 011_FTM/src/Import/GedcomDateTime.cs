/*
 * Reads a GEDCOM DATE line plus its TIME sub-line and, through Process, turns them into a DateTime
 * when both parse, logging the caller's error codes otherwise. The raw date text stays available
 * through Date. IsExact is true when the date came from the DATE text itself and false when it
 * came from a GEDCOM 7 PHRASE; it stays null when neither gave a date.
 */
using System;

using TaldaTor.Shared;

namespace FTM.Import
{
	/// <summary>
	/// Record maintaining a date and a time.
	/// </summary>
	class GedcomDateTime : GedcomRecord
	{
		#region Data Members
		private string date;
    public bool? IsExact { get; private set; }
		private string time = string.Empty;		// Time is optional. Init to empty string.

    public string Date  {  get {return this.date; }  }
    public string Time  { get { return this.time; }  }
		#endregion

		#region Methods

		/// <summary>
		/// Any exception while parsing or while reading the year, month or day makes this return
		/// false, with all three outputs left at 0.
		/// </summary>
		private static bool ParseDate(string s, out int year, out int month, out int day)
		{
			bool parsed = false;
			year = 0;
			month = 0;
			day = 0;

			try
			{
				DateAuthority dauth = new DateAuthority();
				TaldaTor.Shared.Date ldsDate = (TaldaTor.Shared.Date)dauth.ParseDate(s);
				year = ldsDate.Year.Value;
				month = ldsDate.Month.Value;
				day = ldsDate.Day.Value;
				parsed = true;
			}
			catch (Exception)
			{
			}

			return parsed;
		}

		/// <summary>
		/// Expects hh:mm:ss, with digits at positions 0-1, 3-4 and 6-7; the separator characters
		/// are not checked. Example: 14:05:09 gives 14, 5 and 9.
		/// </summary>
		private static bool ParseTime(string s, out int hour, out int minute, out int second)
		{
			hour = 0;
			minute = 0;
			second = 0;

			if (s == null || s.Length < 8)
			{
				return false;
			}
			if (s[0] < '0' || s[0] > '9' || s[1] < '0' || s[1] > '9')
				return false;

			hour = ((s[0] - '0') * 10) + (s[1] - '0');
			if (s[3] < '0' || s[3] > '9' || s[4] < '0' || s[4] > '9')
				return false;

			minute = ((s[3] - '0') * 10) + (s[4] - '0');
			if (s[6] < '0' || s[6] > '9' || s[7] < '0' || s[7] > '9')
				return false;

			second = ((s[6] - '0') * 10) + (s[7] - '0');
			return true;
		}

    public DateTime? Process(GedcomLine line, GedcomImportProvider provider, GedcomErrCode missingErrCode, GedcomErrCode badErrCode)
		{
			if (line.Tag != "DATE")
			{
				provider.OnCriticalError();
			}

			date = line.Text;
      if(!string.IsNullOrEmpty(date))
      {
          IsExact = true;
      }
			ProcessLines(line, provider);

			if (String.IsNullOrEmpty(date))
			{
				provider.LogError(line.LineNum, missingErrCode);
			}
			else
			{
				try
				{
					int year, month, day;

					if (ParseDate(date, out year, out month, out day))
					{

						// Only an 8-character time is used. Any other length, including the empty
						// default, yields a date-only value, while an 8-character time that fails
						// ParseTime falls through to the error log below.
						if (time.Length == 8)
						{
							int hour, minute, second;

							if (ParseTime(time, out hour, out minute, out second))
							{
								return new DateTime(year, month, day, hour, minute, second);
							}
						}
						else
						{
							return new DateTime(year, month, day);
						}
					}
				}
				catch
				{
				}

				// Reached when the date or time does not parse, or when the DateTime constructor
				// rejects the values (for example month 13). The logged text joins the date and
				// time with a space.
				provider.LogError(line.LineNum, badErrCode, date + ((time.Length == 0) ? "" : " " + time));
			}

      return null;
		}

		/// <summary>
		/// This method processes a single record line.
		/// </summary>
		/// <returns>
		/// Returns true if the specified tag was handled by this record or false otherwise.
		/// </returns>
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "TIME":
					time = line.Text;
          break;
        case "PHRASE":
          // A PHRASE serves as the date only for GEDCOM 7 input and only when the DATE line had no
          // text, so it never replaces a real date.
          if (provider.IsGedcom7xx && string.IsNullOrEmpty(date))
          {
            date = line.Text;
            IsExact = false;
            break;
          }
          return false;
					
				default:
					return false;
			}

			return true;
		}
		#endregion
	}
}
