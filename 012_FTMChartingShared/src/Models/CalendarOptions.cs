/*
 * Holds the settings for a calendar chart: which birth, death and marriage events are included,
 * how names, ages and years are shown, the colors used and the span of months printed. The
 * constructor fills defaults. Set copies another instance or reads an XML fragment. GetXml writes
 * the same element names back, and Clone builds a fresh instance through Set. Compare returns
 * NotEqual for differences in the inclusion and date-range settings and EqualExceptUI when only
 * naming, output or color settings differ. The XML read, XML write and Clone take one shared lock,
 * while the plain property setters and Set(CalendarOptions) do not.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using System.Globalization;

namespace FTM.Charting.Shared.Models
{
	/// <summary>
	/// Cloning goes through Set(CalendarOptions), so any property added here must also be copied
	/// there, written by GetXml, read by Set(XmlDocUtil) and checked in Compare, or it will be lost
	/// or ignored along that path.
	/// </summary>
	public class CalendarOptions : ICloneable
	{

        #region Instance Properties

        public bool UseMarriedNameBirthdays { get; set; }
        public bool UseMarriedNameAnniversaries { get; set; }
        public bool UseAka { get; set; }
        public bool LastNameAllCaps { get; set; }
        public bool PrintOnlyIfAlive { get; set; }
        public bool IncludeAgeInOutput { get; set; }
        public bool IncludeYearInOutput { get; set; }
        public bool IncludeYearsDeadInOutput { get; set; }

        public bool ExcludeDeceasedRelationships { get; set; }

        public bool IncludeBirth { get; set; }
        public bool IncludeDeath { get; set; }
        public bool IncludeMarriage { get; set; }

        public Color ColorBirth { get; set; }
        public Color ColorDeath { get; set; }
        public Color ColorMarriage { get; set; }

        /// <summary>
        /// YearBegin, MonthBegin and NumOfMonths together give the span printed: it starts at
        /// MonthBegin of YearBegin and runs NumOfMonths months. No range check is made on any of
        /// them here, and the XML reader accepts any Int32.
        /// </summary>
        public int YearBegin { get; set; }
        public int MonthBegin { get; set; }
        public int NumOfMonths { get; set; }

        public Color ColorCellMain { get; set; }
        #endregion

        /// <summary>
        /// Held by Set(XmlDocUtil), GetXml and Clone, so that on one instance an XML read, an XML
        /// write and a clone never run at the same time.
        /// </summary>
        private readonly Object _lockObj = new Object();

        /// <summary>
        /// Constructor. Sets default values.
        /// </summary>
        public CalendarOptions()
        {
            UseMarriedNameBirthdays = true;
            UseMarriedNameAnniversaries = true;
            UseAka = false;
            LastNameAllCaps = false;
            PrintOnlyIfAlive = true;
            IncludeAgeInOutput = true;
            IncludeYearInOutput = true;
            IncludeYearsDeadInOutput = true;
            IncludeBirth = true;
            IncludeDeath = true;
            IncludeMarriage = true;
            ExcludeDeceasedRelationships = false;
            ColorBirth = Color.LightBlue;
            ColorDeath = Color.LightGray;
            ColorMarriage = Color.Thistle;
            // The start defaults to the current local month and year, so two instances built at
            // different times can differ in these two values and then compare NotEqual.
            MonthBegin = DateTime.Now.Month;
            YearBegin = DateTime.Now.Year;
            NumOfMonths = 12;
            // Transparent is a named color, so GetXml writes it by name rather than as an ARGB
            // number.
            ColorCellMain = Color.Transparent;
        }

		/// <summary>
		/// used to determine how equal this object is to another
		/// </summary>
        public CompareResult Compare(object obj)
        {
			// A null argument and an object of any other type both fail this cast and give
			// NotEqual.
			CalendarOptions options = obj as CalendarOptions;
			if (options == null) return CompareResult.NotEqual;

			// Every NotEqual check comes before any EqualExceptUI check, so the strongest
			// difference wins. For example, if both NumOfMonths and ColorBirth differ, the result
			// is NotEqual, not EqualExceptUI.
			if (UseMarriedNameBirthdays != options.UseMarriedNameBirthdays)
				return CompareResult.NotEqual;
			if (UseMarriedNameAnniversaries != options.UseMarriedNameAnniversaries)
				return CompareResult.NotEqual;

			if (PrintOnlyIfAlive != options.PrintOnlyIfAlive)
				return CompareResult.NotEqual;
			if (IncludeBirth != options.IncludeBirth)
				return CompareResult.NotEqual;
			if (IncludeDeath != options.IncludeDeath)
				return CompareResult.NotEqual;
			if (IncludeMarriage != options.IncludeMarriage)
				return CompareResult.NotEqual;
			if (ExcludeDeceasedRelationships != options.ExcludeDeceasedRelationships)
				return CompareResult.NotEqual;

			if (MonthBegin != options.MonthBegin)
				return CompareResult.NotEqual;
			if (YearBegin != options.YearBegin)
				return CompareResult.NotEqual;
			if (NumOfMonths != options.NumOfMonths)
				return CompareResult.NotEqual;

			// The settings from here on can only give EqualExceptUI. Equal is returned only when
			// all nineteen compared properties match.
			if (UseAka != options.UseAka)
				return CompareResult.EqualExceptUI;
			if (LastNameAllCaps != options.LastNameAllCaps)
				return CompareResult.EqualExceptUI;
			if (IncludeAgeInOutput != options.IncludeAgeInOutput)
				return CompareResult.EqualExceptUI;
			if (IncludeYearInOutput != options.IncludeYearInOutput)
				return CompareResult.EqualExceptUI;
			if (IncludeYearsDeadInOutput != options.IncludeYearsDeadInOutput)
				return CompareResult.EqualExceptUI;

			if (ColorBirth != options.ColorBirth)
				return CompareResult.EqualExceptUI;
			if (ColorDeath != options.ColorDeath)
				return CompareResult.EqualExceptUI;
			if (ColorMarriage != options.ColorMarriage)
				return CompareResult.EqualExceptUI;

			if (ColorCellMain != options.ColorCellMain)
				return CompareResult.EqualExceptUI;


			return CompareResult.Equal;
        }

		/// <summary>
		/// Sets this object equal to the value of source.
		/// </summary>
		/// <param name="source"></param>
		public void Set(CalendarOptions source)
		{
			// A null source leaves every property unchanged, without an error.
			if (source == null) return;

			UseMarriedNameAnniversaries = source.UseMarriedNameAnniversaries;
			UseMarriedNameBirthdays = source.UseMarriedNameBirthdays;
			UseAka = source.UseAka;
			LastNameAllCaps = source.LastNameAllCaps;
			IncludeAgeInOutput = source.IncludeAgeInOutput;
			IncludeYearInOutput = source.IncludeYearInOutput;
			IncludeYearsDeadInOutput = source.IncludeYearsDeadInOutput;
			ExcludeDeceasedRelationships = source.ExcludeDeceasedRelationships;
			PrintOnlyIfAlive = source.PrintOnlyIfAlive;
			IncludeBirth = source.IncludeBirth;
			IncludeDeath = source.IncludeDeath;
			IncludeMarriage = source.IncludeMarriage;
			ColorBirth = source.ColorBirth;
			ColorDeath = source.ColorDeath;
			ColorMarriage = source.ColorMarriage;
			YearBegin = source.YearBegin;
			MonthBegin = source.MonthBegin;
			NumOfMonths = source.NumOfMonths;
			ColorCellMain = source.ColorCellMain;
		}

        /// <summary>
        /// Only elements that are present overwrite a property; an absent element keeps the current
        /// value, which may be the constructor default. A value that fails to parse throws out of
        /// this method after the earlier properties have already been assigned.
        /// </summary>
        public void Set(XmlDocUtil xmlDocUtil)
        {
            if (xmlDocUtil == null)
                return;

			lock (_lockObj)
			{
				// The // path matches the first CalendarOptions element anywhere in the document.
				// When there is none, nothing changes.
				XmlNode node = xmlDocUtil.GetXMLNode(@"//CalendarOptions");

				if (node != null)
				{
					XPathNavigator navigator = node.CreateNavigator();
					XPathNavigator navChild;

					// Each // path below is evaluated from the root of the document that holds
					// node, so it matches the first element of that name anywhere in that
					// document, not only under node. Convert.ToBoolean accepts only "True" or
					// "False" (case-insensitive) and throws FormatException otherwise.
					navChild = navigator.SelectSingleNode(@"//UseAKA");
					if (navChild != null)
                        UseAka = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					// UseMarriedNameBirthdays takes priority. The UseMarriedName element is read
					// only when it is absent, and GetXml never writes UseMarriedName.
					navChild = navigator.SelectSingleNode(@"//UseMarriedNameBirthdays");
                    if (navChild != null)
                        UseMarriedNameBirthdays = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);
                    else
                    {
                        navChild = navigator.SelectSingleNode(@"//UseMarriedName");
                        if (navChild != null)
                            UseMarriedNameBirthdays = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);
                    }

                    navChild = navigator.SelectSingleNode(@"//UseMarriedNameAnniversaries");
                    if (navChild != null)
                        UseMarriedNameAnniversaries = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//PrintOnlyIfAlive");
					if (navChild != null)
                        PrintOnlyIfAlive = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//LastNameAllCaps");
					if (navChild != null)
                        LastNameAllCaps = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//IncludeAgeInOutput");
					if (navChild != null)
                        IncludeAgeInOutput = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//IncludeYearInOutput");
					if (navChild != null)
                        IncludeYearInOutput = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//IncludeYearsDeadInOutput");
					if (navChild != null)
                        IncludeYearsDeadInOutput = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//ExcludeDeceasedRelationships");
					if (navChild != null)
                        ExcludeDeceasedRelationships = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//IncludeBirth");
					if (navChild != null)
                        IncludeBirth = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//IncludeDeath");
					if (navChild != null)
                        IncludeDeath = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//IncludeMarriage");
					if (navChild != null)
                        IncludeMarriage = Convert.ToBoolean(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					// The element names BeginMonth, BeginYear and NumMonths differ from the
					// property names and must stay in step with GetXml. A non-numeric value throws
					// FormatException, and a number outside Int32 throws OverflowException.
					navChild = navigator.SelectSingleNode(@"//BeginMonth");
					if (navChild != null)
                        MonthBegin = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//BeginYear");
					if (navChild != null)
                        YearBegin = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					navChild = navigator.SelectSingleNode(@"//NumMonths");
					if (navChild != null)
                        NumOfMonths = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);

					// A color is tried first as an integer ARGB value. For example, "-16776961" is
					// 0xFF0000FF, which gives opaque blue. Text that is not a number raises
					// FormatException and is taken as a color name instead, such as "LightBlue".
					// An out-of-range number throws OverflowException, which is not caught here.
					navChild = navigator.SelectSingleNode(@"//BirthColor");
					if (navChild != null)
					{
						try
						{
							int argb;
                            argb = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);
							ColorBirth = Color.FromArgb(argb);
						}
						catch (FormatException)
						{
                            ColorBirth = Color.FromName(Convert.ToString(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture));
						}
					}

					// Same number-then-name parsing as BirthColor.
					navChild = navigator.SelectSingleNode(@"//DeathColor");
					if (navChild != null)
					{
						try
						{
							int argb;
                            argb = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);
							ColorDeath = Color.FromArgb(argb);
						}
						catch (FormatException)
						{
                            ColorDeath = Color.FromName(Convert.ToString(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture));
						}
					}

					// Same number-then-name parsing as BirthColor.
					navChild = navigator.SelectSingleNode(@"//MarriageColor");
					if (navChild != null)
					{
						try
						{
							int argb;
                            argb = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);
							ColorMarriage = Color.FromArgb(argb);
						}
						catch (FormatException)
						{
                            ColorMarriage = Color.FromName(Convert.ToString(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture));
						}
					}

					// Same number-then-name parsing as BirthColor. The default Transparent comes
					// back through the name branch.
					navChild = navigator.SelectSingleNode(@"//CellMainColor");
					if (navChild != null)
					{
						try
						{
							int argb;
                            argb = Convert.ToInt32(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture);
							ColorCellMain = Color.FromArgb(argb);
						}
						catch (FormatException)
						{
                            ColorCellMain = Color.FromName(Convert.ToString(XmlDocUtil.DecodeXML(navChild.Value), CultureInfo.InvariantCulture));
						}
					}
				}
			}
        }

        /// <summary>
        /// Builds one CalendarOptions element with one child per setting, with no XML declaration
        /// or whitespace. The element names and formats are the ones Set(XmlDocUtil) reads, so the
        /// output of GetXml fed to that method restores the same values.
        /// </summary>
        public string GetXml()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<CalendarOptions>");
            lock (_lockObj)
            {
                // bool.ToString gives "True" or "False", which Convert.ToBoolean parses back.
                sb.AppendFormat("<UseAKA>{0}</UseAKA>", XmlDocUtil.EncodeXML(UseAka.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<UseMarriedNameBirthdays>{0}</UseMarriedNameBirthdays>", XmlDocUtil.EncodeXML(UseMarriedNameBirthdays.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<UseMarriedNameAnniversaries>{0}</UseMarriedNameAnniversaries>", XmlDocUtil.EncodeXML(UseMarriedNameAnniversaries.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<PrintOnlyIfAlive>{0}</PrintOnlyIfAlive>", XmlDocUtil.EncodeXML(PrintOnlyIfAlive.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<LastNameAllCaps>{0}</LastNameAllCaps>", XmlDocUtil.EncodeXML(LastNameAllCaps.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<IncludeAgeInOutput>{0}</IncludeAgeInOutput>", XmlDocUtil.EncodeXML(IncludeAgeInOutput.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<IncludeYearInOutput>{0}</IncludeYearInOutput>", XmlDocUtil.EncodeXML(IncludeYearInOutput.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<IncludeYearsDeadInOutput>{0}</IncludeYearsDeadInOutput>", XmlDocUtil.EncodeXML(IncludeYearsDeadInOutput.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<ExcludeDeceasedRelationships>{0}</ExcludeDeceasedRelationships>", XmlDocUtil.EncodeXML(ExcludeDeceasedRelationships.ToString(CultureInfo.InvariantCulture)));

                sb.AppendFormat("<IncludeBirth>{0}</IncludeBirth>", XmlDocUtil.EncodeXML(IncludeBirth.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<IncludeDeath>{0}</IncludeDeath>", XmlDocUtil.EncodeXML(IncludeDeath.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<IncludeMarriage>{0}</IncludeMarriage>", XmlDocUtil.EncodeXML(IncludeMarriage.ToString(CultureInfo.InvariantCulture)));

                sb.AppendFormat("<BeginMonth>{0}</BeginMonth>", XmlDocUtil.EncodeXML(MonthBegin.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<BeginYear>{0}</BeginYear>", XmlDocUtil.EncodeXML(YearBegin.ToString()));
                sb.AppendFormat("<NumMonths>{0}</NumMonths>", XmlDocUtil.EncodeXML(NumOfMonths.ToString(CultureInfo.InvariantCulture)));
                // Named colors are written by name and all other colors as a signed ARGB integer.
                // For example, the default ColorBirth writes "LightBlue", and Color.FromArgb(255,
                // 0, 0, 255) writes "-16776961". The reader tries a number first and then a name,
                // so both forms round-trip.
                sb.AppendFormat("<BirthColor>{0}</BirthColor>", XmlDocUtil.EncodeXML(
                    ColorBirth.IsNamedColor ? ColorBirth.Name.ToString(CultureInfo.InvariantCulture) : ColorBirth.ToArgb().ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<DeathColor>{0}</DeathColor>", XmlDocUtil.EncodeXML(
                    ColorDeath.IsNamedColor ? ColorDeath.Name.ToString(CultureInfo.InvariantCulture) : ColorDeath.ToArgb().ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<MarriageColor>{0}</MarriageColor>", XmlDocUtil.EncodeXML(
                    ColorMarriage.IsNamedColor ? ColorMarriage.Name.ToString(CultureInfo.InvariantCulture) : ColorMarriage.ToArgb().ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("<CellMainColor>{0}</CellMainColor>", XmlDocUtil.EncodeXML(
                    ColorCellMain.IsNamedColor ? ColorCellMain.Name.ToString(CultureInfo.InvariantCulture) : ColorCellMain.ToArgb().ToString(CultureInfo.InvariantCulture)));
            }
            sb.Append("</CalendarOptions>");
            return sb.ToString();
        }

        #region ICloneable Members

        /// <summary>
        /// The copy is made under the lock, so it cannot pick up a half-applied XML read on this
        /// instance. Set(CalendarOptions) itself takes no lock, so the call does not deadlock. The
        /// result is typed object and must be cast by callers.
        /// </summary>
        public object Clone()
        {
            CalendarOptions c2;

            lock (_lockObj)
            {
                c2 = new CalendarOptions();
                c2.Set(this);
            }

            return c2;
        }
		#endregion

		/// <summary>
		/// The values are ordered from closest match to greatest difference. Compare returns
		/// NotEqual for a date-range or inclusion change and EqualExceptUI when only naming, output
		/// or color settings differ.
		/// </summary>
		public enum CompareResult
		{
			Equal,
			EqualExceptUI,
			NotEqual
		}

	}
}
