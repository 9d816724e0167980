/*
 * Decodes and formats dates packed into two 32-bit words. FTW_DATE_1ST_HALF exposes bit fields of
 * the first word under two overlapping views: day, month and year, or a year range.
 * FTW_DATE_2ND_HALF does the same for the second word's day, month and year. DATE owns one of
 * each, forwards every field to the matching half, and builds display text by switching on the
 * qualifier in the low three bits of the first word. Each setter clears its field's bits and masks
 * the new value into place, so other fields keep their values and oversized inputs lose their
 * upper bits.
 */
using System;
using System.IO;

namespace FTM.Import.FTW
{
    /// <summary>
    /// First word layout: bits 0-2 qualifier, 3-8 day, 9-15 month, 16-31 year. Day 17, month 5,
    /// year 1992 with qualifier 0 packs as 0x07C80A88: 1992 &lt;&lt; 16, plus 5 &lt;&lt; 9 = 0xA00,
    /// plus 17 &lt;&lt; 3 = 0x88. The range properties read the same bits differently, so the two
    /// views never hold independent values.
    /// </summary>
    public class FTW_DATE_1ST_HALF
    {
        private UInt32 dwDatePart;

        public ushort uQualifier
        {
            get { return (ushort)(dwDatePart & 0x7u); }
            set
            {
                dwDatePart &= ~0x7u;
                dwDatePart |= (uint)(0x7u & value);
            }
        }

        public ushort uDay
        {
            get { return (ushort)((dwDatePart & 0x1F8u) >> 3); }
            set
            {
                dwDatePart &= ~0x1F8u;
                // Only six bits hold the day, so setting 70 stores 6: (70 << 3) & 0x1F8 leaves
                // 0x30.
                dwDatePart |= (uint)((value << 3) & 0x1F8);
            }
        }

        public ushort uMonth
        {
            get { return (ushort)((dwDatePart & 0xFE00u) >> 9); }
            set
            {
                dwDatePart &= ~0xFE00u;
                dwDatePart |= (uint)((value << 9) & 0xFE00);
            }
        }

        public ushort uYear
        {
            get { return (ushort)((dwDatePart >> 16) & 0xFFFF); }
            set
            {
                dwDatePart &= 0x0000FFFF;
                dwDatePart |= (uint)((value << 16) & 0xFFFF0000L);
            }
        }

        /// <summary>
        /// Same three bits as uQualifier, so writing either one changes both.
        /// </summary>
        public ushort uRangeQual
        {
            get { return (ushort)(dwDatePart & 0x7u); }
            set
            {
                dwDatePart &= ~0x7u;
                dwDatePart |= (uint)(value & 0x7u);
            }
        }

        public ushort uYearLast
        {
            // Last year of a range, held in twelve bits from bit 4. These overlap the day and
            // month bits of the other view, and values above 4095 lose their upper bits.
            get { return (ushort)((dwDatePart >> 4) & 0xFFFu); }
            set
            {
                dwDatePart &= ~0xFFF0u;
                dwDatePart |= (uint)((value << 4) & 0xFFF0);
            }
        }

        public ushort uYearFirst
        {
            // First year of a range, in bits 20-31. Bits 16-19 belong to neither range field but
            // are part of uYear.
            get { return (ushort)((dwDatePart >> 20) & 0xFFFu); }
            set
            {
                dwDatePart &= 0x000FFFFF;
                dwDatePart |= (uint)((value << 20) & 0xFFF00000L);
            }
        }

        /// <summary>
        /// Raw packed word; setting it replaces every field of both views at once.
        /// </summary>
        public uint dwDate { get { return dwDatePart; } set { dwDatePart = value; } }

        /// <summary>
        /// The word starts at zero, so every field reads 0.
        /// </summary>
        public FTW_DATE_1ST_HALF()
        {
        }

        public FTW_DATE_1ST_HALF(UInt32 date)
        {
            dwDatePart = date;
        }
    }

    /// <summary>
    /// Second word layout: bits 0-2 qualifier, 3-8 day, 9-12 month, 16-31 year. No accessor touches
    /// bits 13-15.
    /// </summary>
    public class FTW_DATE_2ND_HALF
    {
        private UInt32 dwDate2Part;

        public ushort uQualifier2
        {
            get { return (ushort)(dwDate2Part & 0x7u); }
            set
            {
                dwDate2Part &= ~0x7u;
                dwDate2Part |= (uint)((ushort)(value & 0x7u));
            }
        }

        public ushort uDay2
        {
            get { return (ushort)((dwDate2Part >> 3) & 0x3Fu); }
            set
            {
                dwDate2Part &= ~0x1F8u;
                dwDate2Part |= (uint)((value << 3) & 0x1F8);
            }
        }

        public ushort uMonth2
        {
            get { return (ushort)((dwDate2Part >> 9) & 0xFu); }
            set
            {
                dwDate2Part &= ~0x1E00u;
                // Only four bits hold the month, so setting 17 stores 1: (17 << 9) & 0x1E00 leaves
                // 0x200.
                dwDate2Part |= (uint)((value << 9) & 0x1E00);
            }
        }

        public ushort uYear2
        {
            get { return (ushort)((dwDate2Part >> 16) & 0xFFFF); }
            set
            {
                dwDate2Part &= 0x0000FFFF;
                dwDate2Part |= (uint)((value << 16) & 0xFFFF0000L);
            }
        }

        public uint dwDate2 { get { return dwDate2Part; } set { dwDate2Part = value; } }

        public FTW_DATE_2ND_HALF()
        {
        }

        public FTW_DATE_2ND_HALF(UInt32 date)
        {
            dwDate2Part = date;
        }
    }

    /// <summary>
    /// The forwarding properties act on whichever half objects dt1 and dt2 currently hold,
    /// including ones assigned later.
    /// </summary>
    public class DATE
    {
        private FTW_DATE_1ST_HALF dt1Part;
        private FTW_DATE_2ND_HALF dt2Part;

        public ushort uQualifier { get { return dt1Part.uQualifier; } set { dt1Part.uQualifier = value; } }
        public ushort uDay { get { return dt1Part.uDay; } set { dt1Part.uDay = value; } }
        public ushort uMonth { get { return dt1Part.uMonth; } set { dt1Part.uMonth = value; } }
        public ushort uYear { get { return dt1Part.uYear; } set { dt1Part.uYear = value; } }

        public ushort uQualifier2 { get { return dt2Part.uQualifier2; } set { dt2Part.uQualifier2 = value; } }
        public ushort uDay2 { get { return dt2Part.uDay2; } set { dt2Part.uDay2 = value; } }
        public ushort uMonth2 { get { return dt2Part.uMonth2; } set { dt2Part.uMonth2 = value; } }
        public ushort uYear2 { get { return dt2Part.uYear2; } set { dt2Part.uYear2 = value; } }

        public ushort uRangeQual { get { return dt1Part.uRangeQual; } set { dt1Part.uRangeQual = value; } }
        public ushort uYearLast { get { return dt1Part.uYearLast; } set { dt1Part.uYearLast = value; } }
        public ushort uYearFirst { get { return dt1Part.uYearFirst; } set { dt1Part.uYearFirst = value; } }

        public FTW_DATE_1ST_HALF dt1 { get { return dt1Part;} set { dt1Part = value; } }
        public FTW_DATE_2ND_HALF dt2 { get { return dt2Part; } set { dt2Part = value; } }

        public UInt32 dwDate { get { return dt1.dwDate; } set { dt1.dwDate = value; } }
        public UInt32 dwDate2 { get { return dt2.dwDate2; } set { dt2.dwDate2 = value; } }

        /// <summary>
        /// Its first word is 2, the value DateIsEmpty tests for. It is a single shared mutable
        /// object, so a setter called on it changes it for every user.
        /// </summary>
        public static DATE dateEmpty = new DATE(2, 0);

        /// <summary>
        /// Both words start at zero.
        /// </summary>
        public DATE()
        {
            this.dt1Part = new FTW_DATE_1ST_HALF();
            this.dt2Part = new FTW_DATE_2ND_HALF();
        }

        public DATE(UInt32 dt1, UInt32 dt2)
        {
            this.dt1Part = new FTW_DATE_1ST_HALF(dt1);
            this.dt2Part = new FTW_DATE_2ND_HALF(dt2);
        }

        /// <summary>
        /// Reads the first word and then the second, little-endian, from the start of the array;
        /// fewer than 8 bytes makes ReadUInt32 throw EndOfStreamException.
        /// </summary>
        public DATE(byte[] bytes)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(bytes));
            dt1Part = new FTW_DATE_1ST_HALF(br.ReadUInt32());
            dt2Part = new FTW_DATE_2ND_HALF(br.ReadUInt32());
        }

        /// <summary>
        /// Picks the text by the qualifier in bits 0-2 of the first word. Under DATE_NONE, month 5,
        /// day 17 and year 1992 give "5/17/1992", and year 1992 alone gives "1992".
        /// </summary>
        public string DateToString
        {
            get
            {
                switch (uQualifier)
                {
                    case (ushort)DATEQUALIFIER.DATE_NONE:
                        if (uMonth == 0 && uDay == 0 && uYear == 0)
                            return string.Empty;
                        else if (uMonth == (ushort)INCDATE.INCDATE_PRIVATE && uDay == 0 && uYear == 0)
                            return "Private";
                        else if (uMonth == (ushort)INCDATE.INCDATE_Q && uDay == 0 && uYear == 0)
                            return "?";
                        else if (uMonth == (ushort)INCDATE.INCDATE_DEC && uDay == 0 && uYear == 0)
                            return "Deceased";
                        else if (uMonth == (ushort)INCDATE.INCDATE_DEAD && uDay == 0 && uYear == 0)
                            return "Dead";
                        else if (uMonth == (ushort)INCDATE.INCDATE_DONE && uDay == 0 && uYear == 0)
                            return "Done";
                        else if (uMonth == (ushort)INCDATE.INCDATE_CHILD && uDay == 0 && uYear == 0)
                            return "Child";
                        else if (uMonth == (ushort)INCDATE.INCDATE_BIC && uDay == 0 && uYear == 0)
                            return "BIC";
                        else if (uMonth == (ushort)INCDATE.INCDATE_DNS && uDay == 0 && uYear == 0)
                            return "DNS";
                        else if (uMonth == (ushort)INCDATE.INCDATE_DNS_CAN && uDay == 0 && uYear == 0)
                            return "DNS/CAN";
                        else if (uMonth == (ushort)INCDATE.INCDATE_INFANT && uDay == 0 && uYear == 0)
                            return "Infant";
                        else if (uMonth == (ushort)INCDATE.INCDATE_STILLBORN && uDay == 0 && uYear == 0)
                            return "Stillborn";
                        else if (uMonth == (ushort)INCDATE.INCDATE_CANCELLED && uDay == 0 && uYear == 0)
                            return "Cancelled";
                        else if (uMonth == (ushort)INCDATE.INCDATE_COMPLETED && uDay == 0 && uYear == 0)
                            return "Completed";
                        else if (uMonth == (ushort)INCDATE.INCDATE_UNCLEARED && uDay == 0 && uYear == 0)
                            return "Uncleared";
                        else if (uMonth == (ushort)INCDATE.INCDATE_CLEARED && uDay == 0 && uYear == 0)
                            return "Cleared";
                        else if (uMonth == (ushort)INCDATE.INCDATE_SUBMITTED && uDay == 0 && uYear == 0)
                            return "Submitted";
                        else if (uMonth == (ushort)INCDATE.INCDATE_SEE_NOTES && uDay == 0 && uYear == 0)
                            return "See Notes";
                        else if (uMonth == 0 && uDay == 0 && uYear != 0)
                            return uYear.ToString();
                        else
                            return uMonth.ToString() + "/" + uDay.ToString() + "/" + uYear.ToString();
                    case (ushort)DATEQUALIFIER.DATE_ABOUT:
                        return "About " + uMonth.ToString() + "/" + uDay.ToString() + "/" + uYear.ToString();
                    case (ushort)DATEQUALIFIER.DATE_AFTER:
                        return "After " + uMonth.ToString() + "/" + uDay.ToString() + "/" + uYear.ToString();
                    case (ushort)DATEQUALIFIER.DATE_BEFORE:
                        return "Before " + uMonth.ToString() + "/" + uDay.ToString() + "/" + uYear.ToString();
                    // Both range qualifiers read the range view of the first word; first year 1850
                    // and last year 1860 give "Between 1850 and 1860".
                    case (ushort)DATEQUALIFIER.DATE_RANGE:
                    case (ushort)DATEQUALIFIER.DATE_EST_RANGE:
                        return "Between " + uYearFirst.ToString() + " and " + uYearLast.ToString();
                    case (ushort)DATEQUALIFIER.DATE_INTERPRETED:
                        // Zero parts of the second date are filled from the first through the
                        // setters, so reading this property changes dt2. Month 5, day 17, year
                        // 1992 with an empty second half gives "5/17/1992 - 5/17/1992".
                        if (uMonth2 == 0)
                            uMonth2 = uMonth;
                        if (uDay2 == 0)
                            uDay2 = uDay;
                        if (uYear2 == 0)
                            uYear2 = uYear;
                        return uMonth.ToString() + "/" + uDay.ToString() + "/" + uYear.ToString() + " - " + uMonth2.ToString() + "/" + uDay2.ToString() + "/" + uYear2.ToString();
                    // Any other qualifier prints both halves as stored, without filling zeros.
                    default:
                        return uMonth.ToString() + "/" + uDay.ToString() + "/" + uYear.ToString() + " - " + uMonth2.ToString() + "/" + uDay2.ToString() + "/" + uYear2.ToString();
                }
            }
        }

        /// <summary>
        /// Compares only the first word with 2, the value dateEmpty holds; the second word is not
        /// checked.
        /// </summary>
        public bool DateIsEmpty()
        {
            return dt1.dwDate == 2;
        }
    }
}
