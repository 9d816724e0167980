/*
 * Holds a two-part date built from two 32-bit words, keeping each half in its own object. Its day,
 * month, year, qualifier and range properties read and write straight through to those objects.
 * DateToString picks a text form from the first half's qualifier and may also use the second-half
 * fields. DateIsEmpty and dateEmpty share one first-word value to mark a date with no data.
 */
using System;
using System.IO;

namespace TaldaTor.FTM.Import.FTW
{
	public class DATE
	{
		// "default constructor"
        public DATE()
		{
            dt1Part = new FTW_DATE_1ST_HALF();
            dt2Part = new FTW_DATE_2ND_HALF();
        }
		
		public DATE(UInt32 dt1, UInt32 dt2)
		{
            dt1Part = new FTW_DATE_1ST_HALF(dt1);
            dt2Part = new FTW_DATE_2ND_HALF(dt2);
        }
		
		/// <summary>
		/// Reads the first four bytes as the first half's word and the next four as the second
		/// half's word, in BinaryReader's little-endian order; fewer than eight bytes makes
		/// ReadUInt32 throw.
		/// </summary>
		public DATE(byte[] bytes)
		{	MemoryStream ms = new MemoryStream(bytes);
			BinaryReader br = new BinaryReader(ms);

            dt1Part = new FTW_DATE_1ST_HALF( br.ReadUInt32() );
            dt2Part = new FTW_DATE_2ND_HALF( br.ReadUInt32() );
        }

        // qualifier
		public UInt16 uQualifier
		{
			get { return dt1Part.uQualifier; }
			set { dt1Part.uQualifier = value; }
		}

		// day of the month
		public UInt16 uDay
		{
			get {return dt1Part.uDay;}
			set {dt1Part.uDay = value;}
		}
		
		// month
		public UInt16 uMonth
		{
			get {return dt1Part.uMonth;}
			set {dt1Part.uMonth = value;}
		}
		
		// year
		public UInt16 uYear
		{
			get { return dt1Part.uYear; }
			set { dt1Part.uYear = value; }
		}

		public UInt16 uQualifier2
		{
			get { return dt2Part.uQualifier2; }
			set { dt2Part.uQualifier2 = value; }
		}

		// day of the month
		public UInt16 uDay2
		{
			get { return dt2Part.uDay2; }
			set { dt2Part.uDay2 = value; }
		}
		
		// month
		public UInt16 uMonth2
		{
			get { return dt2Part.uMonth2; }
			set { dt2Part.uMonth2 = value; }
		}
		
		// year
		public UInt16 uYear2
		{
			get { return dt2Part.uYear2; }
			set { dt2Part.uYear2 = value; }
		}

		public UInt16 uRangeQual
		{
			get { return dt1Part.uRangeQual; }
			set { dt1Part.uRangeQual = value; }
		}
		
		public UInt16 uYearLast
		{
			get { return dt1Part.uYearLast; }
			set { dt1Part.uYearLast = value; }
		}
		
		public UInt16 uYearFirst
		{
			get { return dt1Part.uYearFirst; }
			set { dt1Part.uYearFirst = value; }
		}


        // accessors...
        public FTW_DATE_1ST_HALF dt1
		{	get{return dt1Part;}
			// Replacing a half makes every property that delegates to it, dwDate included, read
			// from the new object from then on.
			set{dt1Part = value;}
		}

        public FTW_DATE_2ND_HALF dt2
		{	get{return dt2Part;}
			set{dt2Part = value;}
		}

		public UInt32 dwDate
		{
			get {return dt1.dwDate;}
			set {dt1.dwDate = value;}
		}

		public UInt32 dwDate2
		{
			get {return dt2.dwDate2;}
			set {dt2.dwDate2 = value;}
		}


		public string DateToString
		{
            get
            {
                string str;

                DATEQUALIFIER fqual = (DATEQUALIFIER)uQualifier;
                switch (fqual)
                {
                    case DATEQUALIFIER.DATE_NONE:
                        // With no qualifier, all-zero parts give an empty string and a year alone
                        // gives the bare year; otherwise all three parts print, so month 3, day 0,
                        // year 1900 gives "3/0/1900".
                        if (uMonth==0 && uDay==0 && uYear==0)
                            return string.Empty;
                        if (uMonth == 0 && uDay == 0 && uYear != 0)
                            return uYear.ToString();
                        return (uMonth + "/" + uDay + "/" + uYear);
                    case DATEQUALIFIER.DATE_ABOUT:
                        return ("About " + uMonth + "/" + uDay + "/" + uYear);
                    case DATEQUALIFIER.DATE_AFTER:
                        return ("After " + uMonth + "/" + uDay + "/" + uYear);
                    case DATEQUALIFIER.DATE_BEFORE:
                        return ("Before " + uMonth + "/" + uDay + "/" + uYear);
                    case DATEQUALIFIER.DATE_RANGE:
                        // Both range qualifiers print only the first and last years held in the
                        // first half, leaving out day and month.
                        str = "Between " + uYearFirst + " and " + uYearLast;
                        return str;
                    case DATEQUALIFIER.DATE_EST_RANGE:
                        str = "Between " + uYearFirst + " and " + uYearLast;
                        return str;
                    case DATEQUALIFIER.DATE_INTERPRETED:
                        // Reading this case writes into the second half: each zero second-half
                        // part takes the first half's value, so later reads of uMonth2, uDay2 or
                        // uYear2 return the copied values.
                        if (uMonth2 == 0) uMonth2 = uMonth;
                        if (uDay2 == 0) uDay2 = uDay;
                        if (uYear2 == 0) uYear2 = uYear;
                        return (uMonth + "/" + uDay + "/" + uYear + " - " + uMonth2 + "/" +
                                uDay2 + "/" + uYear2);
                    default:
                        return (uMonth + "/" + uDay + "/" + uYear + " - " + uMonth2 + "/" +
                                uDay2 + "/" + uYear2);
                }
            }
        }
        
		// Function to query for an empty date.
		public bool DateIsEmpty()
		{
			// Compares the whole first word with the value dateEmpty is built from; the second
			// half is not checked.
			return (dt1.dwDate == 2);
		}

		// A date that has no data.
		public static DATE dateEmpty = new DATE(2, 0);
		
		private FTW_DATE_1ST_HALF dt1Part;
		private FTW_DATE_2ND_HALF dt2Part;
	};
}
